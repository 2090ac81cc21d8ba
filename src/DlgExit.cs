using UnityEngine;

public class DlgExit : MonoBehaviour
{
    public DCTab adTab;

    void OnEnable()
    {
        DCAnimation.Stop(this.gameObject);
    }

    //팝업 스트링 연결관련(다국어 처리를 위해 일단 통합)
    public void ButtonActSelect( int selectNum )
    {
        // 0 quits at once. 2 saves, shows a toast, then quits after a wait of 1 so the message can
        // be seen. Other values do nothing.
        if (selectNum == 0)
        {
            Application.Quit();
        }
        else if (selectNum == 2)
            //게임 오버가 되었을때만 이쪽으로 넘어온다고 판단하고 저장처리.
        {
            ///// 스탯 카테고리 저장 /////
            DataClass.Instance.SaveUserData();

            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("exitGame-desc2"));
            DCAnimation.AddWaitAnim(this.gameObject, 1,
                delegate {
                    Application.Quit();
                }
            );
        }
    }
}
