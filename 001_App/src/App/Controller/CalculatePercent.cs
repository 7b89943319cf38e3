/*
 * Computes a over b as a whole percentage, truncated toward zero; for example 1 and 3 give 33.
 */
using UnityEngine;

namespace App.Controller
{
	public class CalculatePercent{
		
		public CalculatePercent(){}
		
		public int Calcrate(float a, float b){
			float f = (a / b) * 100.0f;
			return (int)f;
		}	
	}
}
