/*
 * A parallax sprite that also copies its randomly chosen sprite onto a child named Mirror.
 */
using UnityEngine;

public class ParallaxMirror : Parallax
{
    internal override void Setup(float speed)
    {
        base.Setup(speed);

        var trans = transform.Find("Mirror");

        trans.GetComponent<SpriteRenderer>().sprite = sprite.sprite;
    }
}
