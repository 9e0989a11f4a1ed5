/*
 * While enabled, repeatedly takes an object from readys or instantiates a random model prefab. It
 * places the object at start's x and a random height between bottom and top, then tweens it
 * straight across to end's x. Each object is destroyed when its tween duration elapses, so travel
 * time and lifetime match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameFramework;

namespace PK_Game
{
    public class PKShowFlyingEccect001 : GFMonoBehaviour
    {
        public GameObject[] models;
        public Transform start, end, top, bottom;
        float maxTime = 0.8f, minTime = 0.2f;

        Queue<Transform> readys = new Queue<Transform>();
        Queue<Transform> running = new Queue<Transform>();

        void OnEnable()
        {
            // The first run comes after 0.1 s, then one every 0.05 s. OnDisable cancels these
            // runs.
            InvokeRepeating("Run", 0.1f, 0.05f);
        }

        void OnDisable()
        {
            CancelInvoke("Run");
        }

        void Run()
        {
            Transform target = null;
            if (readys.Count > 0)
            {
                target = readys.Dequeue();
            }
            else
            {
                int index = Random.Range(0, models.Length);
                GameObject go = Instantiate(models[index]);
                target = go.transform;
            }

            // The object is parented under end before its world position is set.
            target.SetParent(end);
            Vector3 pos = new Vector3(start.position.x, Random.Range(bottom.position.y, top.position.y), 0);
            Vector3 newPos = new Vector3(end.position.x, pos.y, 0);

            target.position = pos;

            // Both the travel duration and the lifetime are random, between 0.2 and 0.8 s.
            float mt = Random.Range(minTime, maxTime);
            target.DOMove(newPos, mt);
            Destroy(target.gameObject, mt);
        }
    }
}
