/*
 * Level-clear dialog that reveals the earned stars one at a time while the score counts up in
 * stages. OnShow reads star and score from the parameter dictionary and starts ResultAnimation.
 * For each star it activates the star, plays a sound and starts CountScore toward that star's
 * share of the score. After 0.25 seconds the counter is stopped and the label is set to the stage
 * target, so the display stays in step even if counting falls behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILevelClear : UIDialogBase {
    public GameObject[] objStars;
    public UILabel lblScore;

    long curScore = 0;

    GameManager gm;

    public override void OnShow(object parameters)
    {
        gm = GameObject.Find("GameManagerPanel").GetComponent<GameManager>();

        StartCoroutine("ResultAnimation", UIManager.GetUIParams(parameters));
    }


    IEnumerator ResultAnimation(Dictionary<string, object> data)
    {
        int stars = (int)data["star"];
        long score = (long)data["score"];
        curScore = 0;

        long scoreStep = 0;
        if (stars > 0)
        {
            // Integer division drops the remainder, so the last star counts up to the score itself.
            scoreStep = score / stars;
        }

        for (int i = 0; i < stars; ++i)
        {
            objStars[i].SetActive(true);
            gm.audioScript.playSound(PlayFx.STAR_REWARD, i);
            // For a score of 1000 and 3 stars the stages are 333, 666 and then 1000.
            long stepScore = (i + 1 == stars) ? score : scoreStep * (i + 1);
            // Started by string name so that the matching StopCoroutine call below can stop it.
            StartCoroutine("CountScore", stepScore);

            yield return new WaitForSeconds(0.25f);

            StopCoroutine("CountScore");
            curScore = stepScore;
            lblScore.text = curScore.ToString();
        }
        lblScore.text = score.ToString();
    }

    IEnumerator CountScore(long target)
    {
        for (long i = curScore; i <= target; ++i)
        {
            curScore = curScore + 1;
            lblScore.text = curScore.ToString();
            yield return new WaitForSeconds(0.0025f);
        }
    }

    public void Replay()
    {
        Hide();
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void LevelList()
    {
        Hide();
        Singleton<Navigator>.Instance.LoadScene(SceneType.Quest, true);
    }

    public void Hide()
    {
        UIManager.HideDialog(DialogType.LevelClear);
    }
}
