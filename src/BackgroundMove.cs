/*
 * Moves the background along the move vector: one tweened step per arrow shot in Normal mode,
 * continuous scrolling in Update while the game's run speed is nonzero, and a stop on player
 * death. Handlers are attached in OnEnable and removed in OnDisable according to the current game
 * mode, so the mode must be the same at both points or a handler stays attached.
 */
using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    public Vector3 move;
    public Vector3 initMoveOffset;

    /// <summary>
    /// Destination of the step tween in progress; it is set to the current local position on enable
    /// and on player death.
    /// </summary>
    Vector3 targetPos;

    float bgRunSpeed;
    AppData ad;
    GameData gd;


    void OnEnable()
    {
		iTween.Stop(gameObject);

		if (!StartFlag.isStart)
			return;
		
        ad = AppData.Instance;
        gd = DataClass.Instance.gameData;
        transform.position += initMoveOffset;
        targetPos = transform.localPosition;

        switch (DataClass.Instance.gameData.gameMode)
        {
            case DCGameMode.Normal:
                DataClass.Instance.gameData.OnArrowShot.OnAction += PlayerShot;
                DataClass.Instance.gameData.OnPlayerDie.OnAction += PlayerDie;
                break;
            case DCGameMode.Running:
                DataClass.Instance.gameData.OnPlayerDie.OnAction += PlayerDie;
                break;
        }

        bgRunSpeed = 0f;
    }

    void OnDisable()
    {
		if (!StartFlag.isStart)
			return;

        switch (DataClass.Instance.gameData.gameMode)
        {
            case DCGameMode.Normal:
                DataClass.Instance.gameData.OnArrowShot.OnAction -= PlayerShot;
                DataClass.Instance.gameData.OnPlayerDie.OnAction -= PlayerDie;
                break;
            case DCGameMode.Running:
                DataClass.Instance.gameData.OnPlayerDie.OnAction -= PlayerDie;
                break;
        }
    }

    public void ForceMovePoint(float size)
    {
        iTween.Stop(gameObject);
        targetPos = transform.localPosition + move * size;
        transform.localPosition += move * size;
    }

    void BgRunSpeedChange(float speed)
    {
        bgRunSpeed = speed;
    }


    void PlayerShot()
    {
        if (!DataClass.Instance.gameData.dontMove)
            Move();
    }

    void PlayerDie()
    {
        targetPos = transform.localPosition;
        iTween.Stop(gameObject);
    }

    public void MoveToStep(int size)
    {
        targetPos = transform.localPosition + move * size;
        iTween.MoveTo(gameObject, iTween.Hash("isLocal", true, "time", DataClass.Instance.GetBackgroundMoveTimeByDist(size),
                    "easetype", iTween.EaseType.linear, "position", targetPos));
    }

    void Move(int moveSize = 1)
    {
        iTween.Stop(gameObject);

        // A step still in progress is extended by another step at once, while a step from rest
        // starts after 0.5 s. With move (-2,0,0) from x=0, one shot ends at -2, and a second shot
        // during that tween retargets to -4.
        if (targetPos != Vector3.zero && targetPos != transform.localPosition)
        {
            targetPos += move * moveSize;
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0f, "isLocal", true, "time", 0.3f,
                   "easetype", iTween.EaseType.linear, "position", targetPos));
        }
        else
        {
            targetPos = transform.localPosition + move * moveSize;
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.5f, "isLocal", true, "time", 0.3f,
                    "easetype", iTween.EaseType.linear, "position", targetPos));
        }
    }

    void Update()
    {
        // Read every frame, so a value set by BgRunSpeedChange lasts only until the next Update.
        bgRunSpeed = DataClass.Instance.gameData.BgRunSpeed;

        if (bgRunSpeed == 0f)
            return;

        // Speed is scaled by the runningBGSpeed curve sampled at the current distance.
        transform.Translate(move * Time.deltaTime * bgRunSpeed * ad.runningBGSpeed.Evaluate(gd.Distance),Space.Self);
    }
}
