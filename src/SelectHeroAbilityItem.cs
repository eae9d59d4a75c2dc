/*
 * Shows one hero ability line, using the Chinese label when the language is Chinese and the
 * English label otherwise. SetData fills both labels with the same text and activates the item,
 * and that activation runs OnEnable and picks the label.
 */
using UnityEngine;

public class SelectHeroAbilityItem : MonoBehaviour {
    public UILabel  labDetail;
    public UILabel  labDetailEng;
    SelectHeroAbilityItemInfo   _itemInfo;

    void OnEnable() {
        initUI();
    }

    void initUI()
    {
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.Chinese)
        {
            labDetail.gameObject.SetActive(true);
            labDetailEng.gameObject.SetActive(false);
        }
        else
        {
            labDetail.gameObject.SetActive(false);
            labDetailEng.gameObject.SetActive(true);
        }
    }

    public void SetData(SelectHeroAbilityItemInfo info) {
        // A null info is logged and ignored, leaving the item's previous text and visibility
        // unchanged.
        if (info == null) {
            Logger.e("SelectHeroAbilityItem's setData's info is null");
            return;
        }
        _itemInfo = info;
        labDetail.text = info.strDetail;
        labDetailEng.text = info.strDetail;
        gameObject.SetActive(true);
    }
}

public class SelectHeroAbilityItemInfo {
    public int      nAbilityID;
    public bool     bCan;
    /// <summary>
    /// Defaults to empty, so an item that is given no detail shows blank labels.
    /// </summary>
    public string   strDetail = string.Empty;
}
