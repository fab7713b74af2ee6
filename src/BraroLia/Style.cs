/*
 * Serializable text appearance settings: colour, size, and optional shadow and outline, each with
 * its own offset and colour.
 */
using UnityEngine;

namespace BraroLia
{
	[System.Serializable]
	public class Style
	{
		public TextStyleType type;
		public Color textColor;
		public int textSize;
		public Vector2 shadowOffset;
		public Vector2 outlineOffset;
		public bool useShadow = true;
		public Color shadowColor = Color.grey;
		public bool useOutline = true;
		public Color outlineColor = Color.grey;
	}
}
