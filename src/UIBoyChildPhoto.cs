/*
 * Empty marker that UIChildPhoto uses to find the boy placeholder texture.
 */
using UnityEngine;

public class UIBoyChildPhoto : MonoBehaviour {

}
