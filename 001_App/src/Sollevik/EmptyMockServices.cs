namespace Sollevik
{
	// Services the game asks for by name only; none of their calls is used.

	public class PushMockService : IPushService
	{
	}

	public class RmsMockService : IRmsService
	{
	}

	public class UserMockService : IUserService
	{
	}

	public class WebViewMockService : IWebViewService
	{
	}
}
