/*
 * Slows game time to a quarter while the boss slides right and fades to transparent red, then
 * restores time before the base completion runs.
 */
using UnityEngine;
using DG.Tweening;

public class BossNecken : Boss
{
    protected override void DeathAnimation()
    {
        Time.timeScale = 0.25f;

        transform.DOMoveX(transform.position.x + 1, 0.5f).OnComplete(OnCompleteDeathAnimation);
        sprite.material.DOColor(new Color(1, 0, 0, 0), 0.5f);
    }

    protected override void OnCompleteDeathAnimation()
    {
        Time.timeScale = 1f;
        base.OnCompleteDeathAnimation();
    }
}
