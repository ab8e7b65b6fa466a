/*
 * Collects a heart through HomeManager, plays its sound, and bursts 12 particles at this object's
 * position.
 */
using UnityEngine;
using DG.Tweening;

public class Heart : MonoBehaviour
{
    [SerializeField]
    ParticleSystem particle;

    public void GetHeart()
    {
        HomeManager.Instance.GetHeart();
        Sound.instance.HEART_SE();
        particle.transform.setPositionXY(transform.position);
        particle.Emit(12);
    }
}
