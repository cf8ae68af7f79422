// Stand-in for Thunder and Lightning (Digital Ruby): counts the intense lightning strikes it is asked for;
// nothing is drawn.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	public class ThunderAndLightningScript : MonoBehaviour
	{
		public int intenseLightningCount;

		public void CallIntenseLightning() { intenseLightningCount++; }
	}
}
