/*
 * One skill slot's widgets. SetNode fills in the icon, cost and description, and SetState switches
 * between the unlocked, too-expensive and purchasable looks. Any state other than 0, 1 or 2 leaves
 * the widgets as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillNode : MonoBehaviour
{
    [SerializeField]
    private Image nodeIcon;
    [SerializeField]
    private GameObject bgCost;
    [SerializeField]
    private Text nodeCost;
    [SerializeField]
    private Text nodeDescription;
    [SerializeField]
    private Button purchase;
    [SerializeField]
    private GameObject unlock;

    public void SetNode(Sprite icon, int cost, string description)
    {
        nodeIcon.sprite = icon;
        nodeCost.text = "" + cost;
        nodeDescription.text = description;
    }

    /**
     * state 0:已解锁
     * state 1:点数不足
     * state 2:可解锁
     */
    public void SetState(int state)
    {
        if(state == 0)
        {
            bgCost.SetActive(false);
            // The hidden button is made interactable again, so a later switch to state 1 or 2
            // starts from a known value.
            purchase.interactable = true;
            purchase.gameObject.SetActive(false);
            unlock.SetActive(true);
        }
        else if(state == 1)
        {
            bgCost.SetActive(true);
            purchase.interactable = false;
            purchase.gameObject.SetActive(true);
            unlock.SetActive(false);
        }
        else if (state == 2)
        {
            bgCost.SetActive(true);
            purchase.interactable = true;
            purchase.gameObject.SetActive(true);
            unlock.SetActive(false);
        }
    }
}
