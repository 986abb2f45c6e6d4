/*
 * Stores an array of Nation entries in a Unity asset created from the Assets Create menu.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "National Manager")]
public class National_Manager : ScriptableObject
{
    public Nation[] Nation;
}
