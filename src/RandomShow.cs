/*
 * Every 4 to 6 seconds, for the object's whole life, fires a random win trigger; Drop fires drop
 * on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomShow : MonoBehaviour
{
    public Animator ani;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(RandomShowCoroutine());
    }
    public void Drop()
    {
        ani.SetTrigger("drop");

    }
    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator RandomShowCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 6f));
            // The integer Range excludes 6, so triggers run win1 to win5.
            ani.SetTrigger("win" + UnityEngine.Random.Range(1, 6).ToString());
        }
    }
}
