/*
 * Plays the chosen sound effect through SfxManager's SE channel whenever the pointer goes down on
 * this object, subscribing on enable and unsubscribing on disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[DisallowMultipleComponent]
public class ButtonSound : MonoBehaviour
{
    public Dorrimex.Sound.SfxEnum Sound;

    public void OnEnable()
    {
        Dorrimex.UI.UIEventListener.Get(gameObject).onDown += OnClick;
    }

    public void OnDisable()
    {
        Dorrimex.UI.UIEventListener.Get(gameObject).onDown -= OnClick;
    }

    public void OnClick(GameObject go, PointerEventData data)
    {
        Dorrimex.Sound.SfxManager.Ins.PlayOneShot(Dorrimex.Sound.SfxType.SE, Sound);
    }
}
