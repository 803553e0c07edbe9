using MelriRia;
using UnityEngine;

namespace MelriRia {
    public class ThemedFreeSpinsContainer : MonoBehaviour, IFreeSpinsContainer {

        /// <summary>
        /// Gameobject with gui bar that indicates how many free spins bonus spings.
        /// </summary>
        public GameObject freeSpinsTextObject;
        private ITextComponent m_freeSpinLabel;

        /// <summary>
        /// Defien default visibility state in here. We want hide free spins gui element on start.
        /// </summary>
        void Start()
        {
            // Hidden until setFreeSpins receives a positive count. Because it deactivates itself
            // in Start, Start runs only once.
            this.gameObject.SetActive(false);
            m_freeSpinLabel = (ITextComponent)freeSpinsTextObject.GetComponent(typeof(ITextComponent));
        }

        public void setPosition(Vector3 position) {
            this.gameObject.transform.position = position;
        }

        /// <summary>
        /// Zero or negative additions play no animation.
        /// </summary>
        public void playAddedFreeSpinsAnimation(int points, string machineTag)
        {
            if (0 < points)
                PointsTween.Consturct(points, m_freeSpinLabel.gameObject, machineTag);
        }

        /// <summary>
        /// Zero or negative counts hide the container; the label keeps its last value.
        /// </summary>
        public void setFreeSpins(int freeSpins) {

            if (0 < freeSpins) {
                gameObject.SetActive(true);
                m_freeSpinLabel.text = freeSpins.ToString();

            } else {
                gameObject.SetActive(false);
            }
        }
    }
}
