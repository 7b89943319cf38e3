/*
 * Declares no members beyond what SySingleton<SyAPNSManager> provides.
 */
using UnityEngine;

namespace Sy.Push
{
    public class SyAPNSManager : SySingleton<SyAPNSManager>
    {
    }
}
