// Stand-in for BestHTTP's hidden updater: hands the answers of the requests in flight over on each frame.
using UnityEngine;

namespace BestHTTP
{
	internal class HTTPUpdateDelegator : MonoBehaviour
	{
		void Update()
		{
			HTTPManager.OnUpdate();
		}
	}
}
