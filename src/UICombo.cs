/*
 * Shows a combo counter whose label is always one less than the value passed to SetCount.
 */
using UnityEngine;

public class UICombo : Singleton<UICombo>
{
    public GameObject m_ComboCount;
    public exSpriteFont m_ComboCountLabel;

    void Start()
    {
        this.SetCount(0);
    }

    void Update()
    {
    }

    public void AddCount()
    {
    }

    public void SetCount(int Cnt)
    {
        // Example: SetCount(2) shows 1, activates the object and plays its own animation.
        // SetCount(0) shows -1 and deactivates it, but still plays the counter's animation.
        Cnt--;

        m_ComboCountLabel.text = Cnt.ToString();

        if(Cnt <= 0)
        {
            this.gameObject.SetActive(false);
        }

        if(Cnt == 1)
        {
            this.gameObject.SetActive(true);
            this.animation.Play();
        }
        else
        {
            m_ComboCount.animation.Play();
        }
    }

}
