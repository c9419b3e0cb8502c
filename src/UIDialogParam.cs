/*
 * Bundles a parent Transform and an EOpenUI value into one parameter object.
 */
using UnityEngine;
using System.Security.Cryptography;

internal class UIDialogParam
{
    public Transform m_parent;
    public EOpenUI m_eOpenUI;
}
