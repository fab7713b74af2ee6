/*
 * Holds one public integer, Bonuzzz, which Unity serializes with the component.
 */
using UnityEngine;

public class tgTG : MonoBehaviour
{

    public int Bonuzzz;
}
