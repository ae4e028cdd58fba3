/*
 * Holds the English names of three languages as string constants.
 */
using UnityEngine;

namespace Constants
{
	public class Language
	{
		public const string ENG = "English";
		public const string JPN = "Japanese";
		public const string KOR = "Korean";
	}
}
