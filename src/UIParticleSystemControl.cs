/*
 * Keeps particle effects inside an NGUI panel drawn in the right layer. It copies the panel's
 * depth into sortingOrder for the panel, its listed child panels and each tagged particle
 * renderer. Particles tagged Before get one order higher so they draw over the panel, and all
 * others share the panel's order. The tag array can be refilled from the children, and the same
 * array drives the bulk show and hide calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIParticleSystemControl : MonoBehaviour
{
    public UIParticleSystemType[] uiParticleSystemTypeArray;
    public UIPanel uiPanel;
    public UIPanel[] uiPanelChildren;

    // Start is called before the first frame update
    void Start()
    {
        SetOrder();
    }

    /// <summary>
    /// Runs once from Start and must be called again after the depth or the arrays change. Example:
    /// depth 5 gives the panels order 5, Before particles 6 and all other particles 5. Entries
    /// without a tag, ParticleSystem or Renderer are skipped.
    /// </summary>
    public void SetOrder()
    {
        if (uiPanel == null)
            return;

        int order = uiPanel.depth;
        uiPanel.sortingOrder = order;

        for (int index = 0; index < uiPanelChildren.Length; index++)
        {
            uiPanelChildren[index].sortingOrder = order;
        }

        for (int index = 0; index < uiParticleSystemTypeArray.Length; index++)
        {
            UIParticleSystemType tempType = uiParticleSystemTypeArray[index];
            if (tempType == null)
                continue;

            ParticleSystem particleSystem = tempType.transform.GetComponent<ParticleSystem>();
            if (particleSystem == null)
                continue;

            Renderer renderer = particleSystem.GetComponent<Renderer>();
            if (renderer == null)
                continue;

            if (tempType.Type == UIParticleSystemShowType.Before)
                renderer.sortingOrder = order + 1;
            else
                renderer.sortingOrder = order;
        }
    }

    public void GetUIParticleSystemTypeArray()
    {
        uiParticleSystemTypeArray = transform.GetComponentsInChildren<UIParticleSystemType>();
    }

    public void CloseAllUIParticle()
    {
        for (int index = 0; index < uiParticleSystemTypeArray.Length; index++)
        {
            uiParticleSystemTypeArray[index].gameObject.SetActive(false);
        }
    }

    public void OpenAllUIParticle()
    {
        for (int index = 0; index < uiParticleSystemTypeArray.Length; index++)
        {
            uiParticleSystemTypeArray[index].gameObject.SetActive(true);
        }
    }
}
