/*
 * An empty Singleton type; it declares no members of its own.
 */
using UnityEngine;

namespace WelteVik.Core.Bridge
{
	public class IOSBridge : Singleton<IOSBridge>
	{

	}
}
