/*
 * Lists the assets the solitaire stage needs. The prefab list is fixed and built fresh on each
 * read, so a caller changing it does not affect later reads. Sounds and text assets are always
 * empty lists, while extra prefabs and scenes come straight from the public fields.
 */
using System.Collections.Generic;

namespace MelriRia
{
    public class SolitaireStageSettings : AbstractStageSetting
    {
        public string Tag;
        public List<string> _extraPrefabs;
        public List<string> _requiredScenes;

        private List<string> m_requiredSounds = new List<string>();
        private List<string> m_requiredTextAssets = new List<string>();

        public override List<string> requiredPrefabs
        {
            get
            {
                // The win popup key here is the same one SolitaireWinPopUp.Create loads.
                return new List<string>()
                {
                    "REQUIRED_PREFAB_1",
                    "REQUIRED_PREFAB_2",
                    "REQUIRED_PREFAB_3",
                    "WIN_POPUP_PREFAB",
                    "REQUIRED_PREFAB_5",
                    "REQUIRED_PREFAB_6",
                    "REQUIRED_PREFAB_7"
                };
            }
        }

        public override List<string> requiredSounds
        {
            get { return m_requiredSounds; }
        }

        public override List<string> requiredTextAssets
        {
            get { return m_requiredTextAssets; }
        }

        public override List<string> extraPrefabs
        {
            get { return _extraPrefabs; }
        }

        public override List<string> requiredScenes
        {
            get { return _requiredScenes; }
        }
    }
}
