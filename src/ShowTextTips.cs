/*
 * Shows TextTipsContent at Positon through the text tips panel using the pay tip type.
 */
using UnityEngine;

public class ShowTextTips : MonoBehaviour {

	public Vector2 Positon = Vector2.zero;
	public string TextTipsContent = string.Empty;

	public void Play() {
		ISingleton<TextTipsPanelMgr>.Instance().ShowTips(
			TextTipsContent,
			Positon,TextTipsPanel.TipsTpye.pay);
	}

}
