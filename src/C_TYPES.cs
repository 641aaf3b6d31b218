/*
 * Holds a User record of three strings and C_Color, a serializable copy of a Unity Color's four
 * float channels.
 */
using UnityEngine;

public class User {
    public string date_of_birth;
    public string full_name;
    public string nickname;

    public User(string date_of_birth, string full_name, string nickname) {
        this.date_of_birth = date_of_birth;
        this.full_name = full_name;
        this.nickname = nickname;
    }
}

/***
 * Workaround for unity color not being serializable
 */
[System.Serializable]
public class C_Color {

    public float r;
    public float g;
    public float b;
    public float a;

    public C_Color(Color color) {
        this.r = color.r;
        this.g = color.g;
        this.b = color.b;
        this.a = color.a;
    }

    /// <summary>
    /// Lets a Color be assigned wherever a C_Color is expected by copying r, g, b and a into a new
    /// instance.
    /// </summary>
    public static implicit operator C_Color(Color color) {
        return new C_Color(color);
    }

    /// <summary>
    /// Builds a Color from the stored channels in the same order, so a round trip keeps all four
    /// values.
    /// </summary>
    public static implicit operator Color(C_Color c_color) {
        return new Color(c_color.r, c_color.g, c_color.b, c_color.a);
    }
}
