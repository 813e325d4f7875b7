/*
 * Adds static Show and Hide to a menu type, passing straight to the inherited Open and Close.
 */
using UnityEngine;

public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T> {
    public static void Show() {
        Open();
    }

    public static void Hide() {
        Close();
    }
}
