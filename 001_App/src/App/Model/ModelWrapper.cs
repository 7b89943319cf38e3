/*
 * Lets GetByPath search an arbitrary wrapped object. Init stores the object and returns the
 * wrapper for chaining.
 */
namespace App.Model
{
	public class ModelWrapper<T> : ModelBase where T : class
	{	
		protected T searchTarget;

		public ModelWrapper()
		{
		}

		public ModelWrapper<T> Init(T searchTarget)
		{
			this.searchTarget = searchTarget;
			return this;
		}

		protected override object GetSearchTarget()
		{
			return searchTarget;
		}
	}
}
