/*
 * Each frame, writes m_Alpha into the alpha channel of a sibling exSprite or exSpriteBorder, so
 * animating that one field drives transparency. Awake picks the component and stores the matching
 * update method in a delegate, which Update invokes.
 */
using UnityEngine;

public class EX2D_AnimeteAlpha : MonoBehaviour
{
    private exSprite m_Sprite = null;
    private exSpriteBorder m_SpriteBorder = null;

    public float m_Alpha = 1.0f;

    private System.Action OnUpdateSprite = null;

    void Awake()
    {
        // If both components are present the exSprite wins, because the border is only looked up
        // when no exSprite exists.
        m_Sprite = this.gameObject.GetComponent<exSprite>();
        if(m_Sprite != null)
        {
            OnUpdateSprite = this.UpdateSprite;
            return;
        }
        
        m_SpriteBorder = this.gameObject.GetComponent<exSpriteBorder>();
        if(m_SpriteBorder != null)
        {
            OnUpdateSprite = this.UpdateSpriteBorder;
            return;
        }

        // 見つからない場合はDestroy
        Destroy(this);
    }

    void Update()
    {
        if(OnUpdateSprite == null)return;
        OnUpdateSprite();
    }

    private void UpdateSprite()
    {
        // Color is a struct, so it is copied, edited and assigned back for the new alpha to apply.
        Color tmpColor = m_Sprite.color;
        tmpColor.a = m_Alpha;
        m_Sprite.color = tmpColor;
    }

    private void UpdateSpriteBorder()
    {
        Color tmpColor = m_SpriteBorder.color;
        tmpColor.a = m_Alpha;
        m_SpriteBorder.color = tmpColor;
    }
}
