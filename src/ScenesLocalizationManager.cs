/*
 * On enable, replaces each guide sprite with one whose resource path comes from a localized string
 * keyed by level and 1-based index. For example, level 1 at element 0 reads "ScenesLevel1Guide1",
 * and a failed lookup keeps the existing sprite.
 */
using UnityEngine;

public class ScenesLocalizationManager : MonoBehaviour {

    public SpriteRenderer[] imgGuideSprite;
    public int nLevel = 1;

    private void OnEnable()
    {
        if (imgGuideSprite != null && imgGuideSprite.Length > 0)
        {
            for (int i = 0; i < imgGuideSprite.Length; i++ )
            {
                string k = "ScenesLevel" + nLevel + "Guide" + (i + 1);
                string path = ISingleton<LocalizationMgr>.Instance().GetString(k);
                Sprite sprite = ISingleton<GameResourceManager>.Instance().GetSpriteResource(path);
                if (sprite != null && imgGuideSprite[i] != null)
                {
                    imgGuideSprite[i].sprite = sprite;
                }
            }
        }
    }
}
