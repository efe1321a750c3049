/*
 * Makes glow objects flash one at a time, in random order, for as long as the component is
 * enabled. Each Animate call flashes one glow, waits, then starts a fresh Animate coroutine, so
 * the sequence keeps going until the object is disabled. A glow is taken out of the glows list
 * while it animates and put back when its tween finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PariltiController : MonoBehaviour
{

    public List<GameObject> glows;



    public IEnumerator Animate()
    {


        if (glows.Count == 0)
        {
            Debug.Log("glows is emptiy bekle");

            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
            // The glow list is empty only while every glow is mid-tween, so the method waits one
            // to three seconds and tries again.
            StartCoroutine(Animate());
            yield break;
        }


        


            GameObject glow = glows[UnityEngine.Random.Range(0, glows.Count)];
            // Removing the glow keeps it from being picked again until its ping-pong tween
            // completes and adds it back.
            glows.Remove(glow);
            glow.gameObject.SetActive(true);
            glow.transform.localScale = Vector2.zero;
            LeanTween.scale(glow, new Vector2(3.5f, 3.5f), 1f).setLoopPingPong(1).setOnComplete(() =>
            {
                glow.SetActive(false);
                glows.Add(glow);
            });
            LeanTween.rotateAroundLocal(glow, Vector3.forward, UnityEngine.Random.Range(30, 60), 1f).setEaseOutBack();

            // Each chained call increments glowCount; every seventh glow resets the count and is
            // followed by a pause of 4.5 to 5 seconds instead of 0.5 to 1 second.
            if (++glowCount > 6)
            {
                glowCount = 0;
                yield return new WaitForSeconds(UnityEngine.Random.Range(4.5f, 5f));
            }
            else
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));






        

        StartCoroutine(Animate());


    }

    int glowCount = 0;

    void OnEnable()

    {
        for(int i=0;i< glows.Count; i++)
        {
            glows[i].transform.localScale = Vector2.zero;
             glows[i].SetActive(false);
        }
        StartCoroutine(Animate());
    }



}
