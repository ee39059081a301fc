/*
 * Plays the UI click sound through the music manager for a Button click and for a Toggle turning
 * on; an object carrying both components gets both listeners.
 */
using WelteVik.Core.Music;
using UnityEngine;
using UnityEngine.UI;

namespace WelteVik.Utils.UGUI
{
    /// <summary>
    /// 播放UGUI按钮
    /// 挂载到Button上
    /// </summary>
    public class ButtonSound : MonoBehaviour
    {
        private Button button;
        private Toggle toggle;

        private bool lastStateIsOn;

        private void Awake()
        {
            if (gameObject.GetComponent<Button>() != null)
            {
                button = gameObject.GetComponent<Button>();
                button.onClick.AddListener(PlayButtonSound);
            }

            if (gameObject.GetComponent<Toggle>() != null)
            {
                toggle = gameObject.GetComponent<Toggle>();
                toggle.onValueChanged.AddListener(PlayToggleSound);
                // Seeded from the toggle's starting state, so the first change is compared against
                // the real initial value.
                lastStateIsOn = toggle.isOn;
            }
        }

        public void PlayButtonSound()
        {
            MonoSingleton<MusicManager>.Instance.PlayUISounds(UISoundsType.ButtonClick);
        }

        public void PlayToggleSound(bool isOn)
        {
            // Only a switch from off to on plays a sound, so in a toggle group the toggle being
            // turned off stays silent. For example, starting off: on plays, off is silent, and on
            // plays again.
            if (isOn&&isOn!=lastStateIsOn)
            {
                MonoSingleton<MusicManager>.Instance.PlayUISounds(UISoundsType.ButtonClick);
            }
            lastStateIsOn = isOn;
        }
    }
}
