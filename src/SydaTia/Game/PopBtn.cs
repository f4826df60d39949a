/*
 * Scales its object up while the pointer is pressed and back to normal on release, using DOTween
 * scale tweens of 0.07 seconds.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace SydaTia.Game
{
    public class PopBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Vector3 m_ClickDownScale = new Vector3(1.2f, 1.2f, 1.2f);

        [SerializeField]
        private Vector3 m_NormalScale = Vector3.one;

        private float m_ScaleTime = 0.07f;

        public void OnPointerDown(PointerEventData eventData)
        {
            // Killing running tweens first stops a half-finished press or release tween from
            // competing with the new one on quick taps.
            transform.DOKill();
            transform.DOScale(m_ClickDownScale, m_ScaleTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            transform.DOKill();
            transform.DOScale(m_NormalScale, m_ScaleTime);
        }
    }
}
