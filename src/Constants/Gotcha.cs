/*
 * Holds one integer constant, PAY, set to 300.
 */
using UnityEngine;

namespace Constants
{
	public class Gotcha 
	{
        public const int PAY = 300;
	}
}
