namespace Sollevik
{
	/// <summary>
	/// The SDK's entry point: every service comes from one factory, so each interface has one
	/// shared instance.
	/// </summary>
	public static class Service
	{
		private static readonly IServiceFactory factory = new ServiceWebFactory();

		public static T GetService<T>()
		{
			return factory.GetService<T>();
		}
	}

	public interface IServiceFactory
	{
		T GetService<T>();
	}
}
