/*
 * Makes a creature wander in a loop. The Wander coroutine flips walking and turning flags and
 * animator bools on timers, and Update applies those flags every frame as forward movement or
 * rotation. isWandering keeps only one Wander cycle running at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RennodorMove : MonoBehaviour
{
    Animator anim;
    bool isWandering;
    bool isRotatingL;
    bool isRotatingR;
    bool isWalking;
    public float moveSpeed = 3.0f;
    public float rotSpeed = 100.0f;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isWandering)
        {
            // The coroutine runs to its first yield immediately, so isWandering is set before the
            // next Update.
            StartCoroutine(Wander());
        }

        if (isRotatingR)
        {
            transform.Rotate(this.transform.up * Time.deltaTime * rotSpeed);
        }
        if (isRotatingL)
        {
            transform.Rotate(this.transform.up * Time.deltaTime * -rotSpeed);
        }
        if (isWalking)
        {
            transform.position += transform.forward * moveSpeed * Time.deltaTime;
        }
    }

    IEnumerator Wander()
    {
        // With integer arguments the upper bound is excluded, so rotTime is 9 or 10, walkTime is
        // 11 to 19 seconds, and both waits are 0.
        int rotTime = Random.Range(9, 11);
        int rotateWait = Random.Range(0, 1);
        int rotateLorR = Random.Range(0,3);
        int walkWait = Random.Range(0, 1);
        int walkTime = Random.Range(11, 20);
       

        isWandering = true;

        anim.SetBool("isSpecial", false);
        anim.SetBool("isWalking", true);
        yield return new WaitForSeconds(walkWait);
        isWalking = true;
        yield return new WaitForSeconds(walkTime);
        isWalking = false;
        yield return new WaitForSeconds(rotateWait);
       
        // A rotateLorR of 0 skips turning. Values 1 and 2 differ only in direction, and both play
        // the same special animation for rotTime seconds.
        if (rotateLorR == 1)
        {           
                isRotatingR = true;
                anim.SetBool("isWalking", false);
                anim.SetBool("isSpecial", true);
                yield return new WaitForSeconds(rotTime);
                isRotatingR = false;
                anim.SetBool("isSpecial", false);
                anim.SetBool("isWalking", true);
        }
        if (rotateLorR == 2)
        {           
                isRotatingL = true;
                anim.SetBool("isWalking", false);
                anim.SetBool("isSpecial", true);
                yield return new WaitForSeconds(rotTime);
                isRotatingL = false;
                anim.SetBool("isSpecial", false);
                anim.SetBool("isWalking", true);
        }

        isWandering = false;
    }
}
