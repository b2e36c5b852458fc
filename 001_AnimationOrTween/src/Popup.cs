/*
 * Property attribute that stores the values passed to its constructor.
 */
using UnityEngine;

public class Popup : PropertyAttribute
{
    public object[] list;
    public Popup(params object[] list)
    {
        this.list = list;
    }
}
