/*
 * Quadratic Bézier point: percent 0.5 gives 0.25·iniPos + 0.5·midPos + 0.25·endPos.
 */
using SelleTor;
using UnityEngine;

namespace SelleTor.Utils{
	
	public static class MathUtils{
		public static Vector3 GetQuadraticCoordinates(float percent, Vector3 iniPos, Vector3 midPos, Vector3 endPos)
		{
			return ((1f-percent) * (1f-percent)) * iniPos + 2f*percent * (1f-percent)*midPos + (percent*percent)*endPos;
		}
	}
}
