/*
 * Shows the finished picture enlarged, with save and share buttons. Save is forwarded through
 * onTapSave. Share hides the buttons and effect, runs ShareSDKTool's screenshot share, then
 * restores them. The panel hides itself on Start, and OnShow replays the completion effect only
 * when its data is the gameplay panel's type string.
 */
using UnityEngine;
using UnityEngine.UI;
using Libra.Runtime.MVC;
using System.Collections;
using DG.Tweening;

public class GameOverPanel : AppModule
{
	public System.Action onTapSave;

	private RawImage m_RawImage;
	private Button m_BtnSave;
	private Button m_BtnShare;
	private GameObject m_btnGroup;
	private GameObject m_Effect;
	public void SetPixelPic(Texture2D tex2D)
	{
		m_RawImage.texture = tex2D;
		// Each texture pixel becomes 6 UI units, so a 32x32 picture gets a 192x192 rect.
		m_RawImage.rectTransform.sizeDelta = new Vector2(tex2D.width * 6, tex2D.height * 6);
	}

	protected override void OnInit()
	{
		base.OnInit();
		m_RawImage = transform.Find("Frame/Pic").GetComponent<RawImage>();
		m_btnGroup = transform.Find("Btns").gameObject;
		m_BtnSave = transform.Find("Btns/Btn_Save").GetComponent<Button>();
		m_BtnSave.onClick.AddListener(() =>
		{
			onTapSave.Invoke();
		});
		m_BtnShare = transform.Find("Btns/Btn_Share").GetComponent<Button>();
		m_Effect = transform.Find("UI_tuwancheng").gameObject;

        m_BtnShare.onClick.AddListener(OnTapShare);
    }

	private void Start()
	{
		//隐藏自己
		ModuleManager.Hide(ModuleType.GAMEOVER_PANEL);
	}

	protected override void OnShow ()
	{
        if (data == null)
            return;

        // The show data must be a string; any other non-null type makes this cast throw.
        string pageType = (string)data;
		if (pageType.Equals(ModuleType.GAMEPLAY_PANEL))
			PlayEffect(m_Effect);
	}

    private void OnTapShare()
    {
        StartCoroutine(TakeScreenShot());
    }

    IEnumerator TakeScreenShot()
    {
        m_btnGroup.SetActive(false);
		TransUtils.SetActiveByScale (m_Effect.transform, false, 1);
        // Waiting for the end of the frame lets the frame render without the buttons and effect
        // before the capture starts.
        yield return new WaitForEndOfFrame();
        yield return SingletonBase<ShareSDKTool>.Ins.ShareScreeShot();
        m_btnGroup.SetActive(true);
		TransUtils.SetActiveByScale(m_Effect.transform, true, 1);
    }

    private void PlayEffect(GameObject effect)
	{
		// Turning it off before on forces a fresh enable even if it is already active.
		effect.SetActive(false);
		effect.SetActive(true);
    }


}
