/*
 * Data-only Unity component holding three public UISprite references and an int id, with no
 * behavior of its own.
 */
using UnityEngine;

public class AvaterIcon : MonoBehaviour
{

    public UISprite checkSprite;
    public UISprite lockSprite;
    public UISprite IconSprite;
    public int id;

}
