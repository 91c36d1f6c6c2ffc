/*
 * Drives a wandering creature with a repeating coroutine. Wander sets flags and animator bools on
 * a timed schedule, and Update reads those flags every frame to walk forward or turn. A new Wander
 * starts only after the previous one clears isWandering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElsavexMoves : MonoBehaviour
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
            // The coroutine runs up to its first yield inside this call, so isWandering is already
            // true and the next frame does not start a second cycle.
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
        // The integer overload of Random.Range excludes the maximum, so rotTime01 is 2, rotTime02
        // is 6 or 7, walkTime is 5 to 8 seconds, and both waits are 0.
        int rotTime01 = Random.Range(2, 3);
        int rotTime02 = Random.Range(6, 8);
        int rotateWait = Random.Range(0, 1);
        int rotateLorR = Random.Range(0, 3);
        int walkWait = Random.Range(0, 1);
        int walkTime = Random.Range(5, 9);


        isWandering = true;

        anim.SetBool("isSpecial01", false);
        anim.SetBool("isSpecial02", false);
        anim.SetBool("isWalking", true);
        yield return new WaitForSeconds(walkWait);
        isWalking = true;
        yield return new WaitForSeconds(walkTime);
        isWalking = false;
        yield return new WaitForSeconds(rotateWait);

        // rotateLorR is 0, 1 or 2. A value of 0 skips turning, 1 turns right with the first
        // special animation, and 2 turns left with the second.
        if (rotateLorR == 1)
        {
            isRotatingR = true;
            anim.SetBool("isWalking", false);
            anim.SetBool("isSpecial01", true);
            yield return new WaitForSeconds(rotTime01);
            isRotatingR = false;
            anim.SetBool("isSpecial01", false);
            anim.SetBool("isWalking", true);
        }
        if (rotateLorR == 2)
        {
            isRotatingL = true;
            anim.SetBool("isWalking", false);
            anim.SetBool("isSpecial02", true);
            yield return new WaitForSeconds(rotTime02);
            isRotatingL = false;
            anim.SetBool("isSpecial02", false);
            anim.SetBool("isWalking", true);
        }

        isWandering = false;
    }
}
