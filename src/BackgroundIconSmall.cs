/*
 * When a BackgroundHider trigger is entered, shrinks the icon to zero with a bounce, fades its
 * sprite and removes its collider so this runs once.
 */
using DG.Tweening;
using UnityEngine;

public class BackgroundIconSmall : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    private void Awake() 
    {
        spriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
    }
    
    private void OnTriggerEnter2D(Collider2D collider) 
    {
        if(collider.tag == "BackgroundHider")
        {
            transform.DOScale(Vector3.zero, 0.75f).SetEase(Ease.OutBounce);
            spriteRenderer.material.DOFade(0, 0.5f);
            Destroy(GetComponent<BoxCollider2D>());
        }
    }
}
