// Stand-in for Energy Bar Toolkit (Mad Pixel Machine): a bar that keeps its range and current value, and the
// colour its filled renderer gives the bar; nothing is drawn.
using System;
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueMin;
	public int valueMax = 100;
	public int valueCurrent = 100;

	public void SetValueMin(int value) { valueMin = value; }
	public void SetValueMax(int value) { valueMax = value; }
	public void SetValueCurrent(int value) { valueCurrent = Math.Max(valueMin, Math.Min(valueMax, value)); }
}

namespace EnergyBarToolkit
{
	public class FilledRendererUGUI : MonoBehaviour
	{
		public Color spriteBarColor;
	}
}
