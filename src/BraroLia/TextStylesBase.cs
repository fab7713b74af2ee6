/*
 * Holds the style table that TextStyle indexes by its enum value.
 */
namespace BraroLia
{
    using UnityEngine;

    public class TextStylesBase : MonoBehaviour {
        public Style[] styles;
    }
}
