/*
 * Base class for models. It carries a changed flag, which starts true, and reflection helpers over
 * public fields. GetByPath walks a dot-separated chain of field names from GetSearchTarget and
 * returns null as soon as a name is missing or a step is null. Subclasses can override
 * GetSearchTarget to search another object. The debug methods log every public field as name:value
 * lines. The setter and getter by key expect the key to name an existing public field.
 */
using System.Reflection;
using App.Model.Floor;

namespace App.Model
{
	using App.UnityWrap;

	public abstract class ModelBase
	{
        protected bool changed = true;

		protected ModelBase()
		{
		}

        public void SetChanged(bool val)
        {
            this.changed = val;
        }

        public bool IsChanged()
        {
            return this.changed;
        }

		public object GetByPath(string path)
		{
			object searchTarget = GetSearchTarget();
			string[] pathNames = path.Split('.');
			foreach (string name in pathNames)
			{
				if (searchTarget == null)
				{
					return null;
				}

				FieldInfo fieldInfo = searchTarget.GetType().GetField(name);
				if (fieldInfo == null)
				{
					return null;
				}

				// For example, the path "a.b" reads field a from the target, then field b from
				// that value.
				searchTarget = fieldInfo.GetValue(searchTarget);
			}

			return searchTarget;
		}

        protected virtual object GetSearchTarget()
        {
            return this;
        }

		public void DebugWarningPrint()
		{
			FieldInfo[] fieldInfos = GetType().GetFields();
			string returnStr = string.Empty;

			foreach (FieldInfo info in fieldInfos)
			{
				returnStr += info.Name + ":" + info.GetValue(this) + "\n";
			}

		    Debug.LogWarning(returnStr);
		}

		public void DebugPrint()
		{
			FieldInfo[] fieldInfos = GetType().GetFields();
			string returnStr = string.Empty;

			foreach (FieldInfo info in fieldInfos)
			{
				returnStr += info.Name + ":" + info.GetValue(this) + "\n";
			}

		    Debug.Log(returnStr);
		}


        public void setFieledVal(string key, object val)
        {
            System.Type thisType = this.GetType();
            FieldInfo thisFieldInfo = thisType.GetField(key);
            thisFieldInfo.SetValue(this, val);
        }

        //インスタンスの key fieldvalueを返す
        public object getFieledVal(string key)
        {
            System.Type thisType = this.GetType();
            FieldInfo thisFieldInfo = thisType.GetField(key);
            return thisFieldInfo.GetValue(this);
        }
	}
}
