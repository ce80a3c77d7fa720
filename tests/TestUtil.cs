using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Memo.Tests
{
	/// <summary>
	/// Reaches a form's private controls and handlers, as its own events do.
	/// </summary>
	internal static class TestUtil
	{
		private const BindingFlags PRIVATE = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		internal static T Get<T>(object tObject, string sName)
		{
			return (T)tObject.GetType().GetField(sName, PRIVATE).GetValue(tObject);
		}

		internal static object Call(object tObject, string sName, params object[] oaArgs)
		{
			return tObject.GetType().GetMethod(sName, PRIVATE).Invoke(tObject, oaArgs);
		}

		/// <summary>
		/// Lets the message loop run, timers included, for the given time.
		/// </summary>
		internal static void Pump(int iMilliseconds)
		{
			for (int i = 0; i < iMilliseconds / 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}
	}
}
