using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Points a guide hand at a button until the button is clicked.
    /// </summary>
    public class GuideShowControl : TSingleton<GuideShowControl>
    {
        public void ShowGuideByButton(RectTransform btnTrans, int id)
        {
            // The hand is a child of the button, so it goes away with it if the button's panel
            // closes first.
            GameObject guide = Object.Instantiate(Resources.Load("GuideHand") as GameObject, btnTrans);
            guide.transform.localPosition = Vector3.zero;

            Button button = btnTrans.GetComponent<Button>();
            UnityEngine.Events.UnityAction onClick = null;
            onClick = () =>
            {
                button.onClick.RemoveListener(onClick);
                Object.Destroy(guide);
            };
            button.onClick.AddListener(onClick);
        }
    }
}
