/*
 * A string-keyed bag of parameters passed to controllers. It is built from alternating key and
 * value arguments and read back with typed lookups that fall back to the type's default.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.Controller
{
	public class ControllerRequest
	{
		protected Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		public ControllerRequest()
		{
		}
		
		public static ControllerRequest Create(params object[] args)
		{
			ControllerRequest req = new ControllerRequest();
			
			// An odd count returns null, not an empty request; for example Create("Uid") gives
			// null.
			if(args.Length % 2 != 0) {
				return null;
			}
			
			for(int i = 0; i < args.Length - 1; i += 2) {
				req.Set(args[i].ToString(), args[i+1]);
			}
			
			return req;
		}
		
		public void Set(string key, object val)
		{
			parameters[key] = val;
		}
		
		public T Get<T>(string key)
		{
			object obj;
			parameters.TryGetValue(key, out obj);
			// A missing key and a value of another type both yield default(T), so 0 for int.
			if(obj != null && obj is T) {
				return (T)(obj);
			}
			return default(T);
		}
		
		public int TryGetUid()
		{
			App.Model.User u = Get<App.Model.User>("User");
			if(u != null) {
				return u.uid;
			}
			// After the User object, tries an int Uid, then a string Uid parsed with int.Parse,
			// which throws on non-numeric text.
			int ret = Get<int>("Uid");
			if(ret == 0) {
				string s = Get<string>("Uid");
				if(!string.IsNullOrEmpty(s)) {
					ret = int.Parse(s);
				}
			}
			return ret;
		}
	}
}
