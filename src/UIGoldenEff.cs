/*
 * Spawns a trail effect that runs from a start locator toward an end locator when a golden ball is
 * collected. The prefab stays hidden and serves as a template. Each call clones it under this
 * object and tweens its local position over 0.25 seconds with iTween. It then destroys the clone a
 * second later and asks GameController to add time.
 */
using UnityEngine;


public class UIGoldenEff : Singleton<UIGoldenEff>
{
    // ゴールデンボールのトレイル用プレハブ
    public GameObject m_TrailPrefab = null;
    // トレイルの始点ロケータ
    public Transform m_StLocator = null;
    // トレイルの終点ロケータ
    public Transform m_EdLocator = null;

    void Start()
    {
        m_TrailPrefab.gameObject.SetActive(false);
    }

    void Update()
    {
    }


    /// <summary>
    /// ゴールデンボール取得のトレイル制御
    /// </summary>
    /// <param name="iPos">適用するゴールデンボールのローカル座標</param>
    public void SetGoldenBallTrail(Vector3 iPos)
    {
        var tEff = Instantiate(m_TrailPrefab) as GameObject;
        tEff.transform.parent = transform;

        // ローカル座標を設定する。
        var pos = GameController.Instance.GameCamera.WorldToScreenPoint(m_StLocator.position);
        // Subtracting half the screen size moves the origin to the screen centre; on a 480x800
        // screen, the point (240,400) becomes (0,0).
        pos.x += -Screen.width / 2f;
        pos.y += -Screen.height / 2f;
        pos.z = -1f;
        tEff.transform.localPosition = pos;

        tEff.SetActive(true);

        // トレイルの移動
        iTween.ValueTo(tEff, iTween.Hash("from", 0.0f,
                                         "to", 1.0f,
                                         "time", 0.25f,
                                         "easetype", iTween.EaseType.linear,
                                         "onupdate", new System.Action<float>((param) =>
        {
            tEff.transform.localPosition = Vector3.Lerp(pos,m_EdLocator.position -  Vector3.right * 5000, param);
        }),
                                         "oncomplete",new System.Action(() =>
         {
             Destroy(tEff,1.0f);
             GameController.Instance.PlayAddTime();
         })));
    }
}
