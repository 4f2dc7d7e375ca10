// Stand-in for UnityScript's runtime: the enumeration services behind the scripts' for-in loops.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object collection) => ((IEnumerable)collection).GetEnumerator();

		// Writes a changed value-type element back; the scripts only loop over Transforms, which are references.
		public static void Update(IEnumerator enumerator, object value)
		{
		}
	}
}
