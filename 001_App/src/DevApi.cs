/*
 * Debug panel for calling APIs by hand. OnGUI shows a menu until an API group is chosen in
 * current, then that group's buttons and a Back button. Each button runs a request coroutine
 * through Request, which lets one run at a time and then calls a callback. The callback writes
 * text to output, shown in a text area. ParseModel turns a model's public fields into indented
 * text for that output.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using App.Service;
using App.Model;

public class DevApi : MonoBehaviour 
{
	private string current;
	private bool sending;
	private string output;

	private int x = 10;
	private int y = 40;
	private int w = 100;
	private int h = 40;
	private int space = 40;

	/// <summary>
	/// Static, so one instance of each service type is shared by all DevApi components and created
	/// on first GetService call.
	/// </summary>
	private static Dictionary<Type, ServiceBase> services = new Dictionary<Type, ServiceBase>();
	private static T GetService<T>() where T : ServiceBase, new() 
	{
		Type type = typeof(T);
		ServiceBase service = null;
		if (!services.TryGetValue(type, out service))
		{
			service = new T();
			services.Add(type, service);
		}
		return service as T;
	}

	private void OnGUI() 
	{
		int cy = y;

		if (!string.IsNullOrEmpty(current))
		{
			GUI.Label(new Rect(10, 15, 60, 30), current + "API");
			if (GUI.Button(new Rect(70, 10, 40, 30), "Back"))
			{
				current = null;
			}
		}

		// Only "Sample" has a sub-panel. Any other value of current shows the top menu.
		if (current == "Sample")
		{
			SampleApi();
		}
		else
		{
			if (GUI.Button(new Rect(x, cy, w, h), "Sample"))
			{
				current = "Sample";
			}
			cy += space;
			if (GUI.Button(new Rect(x, cy, w, h), "Some API"))
			{
			}
		}

		if (!string.IsNullOrEmpty(output))
		{
			GUI.TextArea(new Rect(130, 10, 450, 300), output);
		}
	}

	private void SampleApi()
	{
		int cy = y;

		if (GUI.Button(new Rect(x, cy, w, h), "Sample1"))
		{
			StartCoroutine(Request(
				RequestSample(),
				() => 
				{
					Output("output sample1");
				}
				));
		}
		cy += space;
		if (GUI.Button(new Rect(x, cy, w, h), "Sample2"))
		{
			StartCoroutine(Request(
				RequestSample(),
				() => 
				{
					Output("output sample2");
				}
				));
		}
	}

	private IEnumerator RequestSample()
	{
		yield return null;
	}

	/// <summary>
	/// Lists public fields one per line, with one tab per nesting level. For example, a field score
	/// of 3 at depth 1 gives "\tscore: 3\n". Collections and ModelBase values print their name,
	/// then recurse one level deeper. Past depth 5, the text is empty.
	/// </summary>
	private string ParseModel(object model, int recursion = 0)
	{
		if (recursion > 5) return string.Empty;

		StringBuilder builder = new StringBuilder();
		// Inserts recursion copies of a tab, so depth 0 has no indent.
		string tab = new StringBuilder().Insert(0, "\t", recursion).ToString();

		FieldInfo[] fields = model.GetType().GetFields();
		foreach (FieldInfo field in fields)
		{
			object value = field.GetValue(model);
			// Strings are not ICollection, so they print as plain values.
			if (value is ICollection)
			{
				builder.Append(string.Format("{0}{1}\n", tab, field.Name));
				foreach (object item in (value as ICollection))
				{
					builder.Append(ParseModel(item, recursion + 1));
				}
			}
			else if (value is ModelBase)
			{
				builder.Append(string.Format("{0}{1}\n", tab, field.Name));
				builder.Append(ParseModel(value, recursion + 1));
			}
			else
			{
				builder.Append(string.Format("{0}{1}: {2}\n", tab, field.Name, value));
			}
		}

		return builder.ToString();
	}

	private void Output(ModelBase model)
	{
		Output(ParseModel(model));
	}

	private void Output(Hashtable hash)
	{
		StringBuilder builder = new StringBuilder();
		foreach (DictionaryEntry item in hash)
		{
			builder.Append(string.Format("{0}: {1}\n", item.Key, item.Value));
		}

		Output(builder.ToString());
	}

	private void Output(string output)
	{
		this.output = output;
	}

	/// <summary>
	/// The sending flag allows one request at a time. A click while one runs is ignored and its
	/// callback never fires.
	/// </summary>
	private IEnumerator Request(IEnumerator routine, System.Action callback)
	{
		if (sending)
		{
			yield break;
		}

		sending = true;

		yield return StartCoroutine(routine);
		callback();
		
		sending = false;
	}
}
