/*
 * Lays out child transforms in a single row or column, growing toward negative x or y, with slots
 * spaced by child width plus a fixed gap. AddToStart destroys any current children and sets the
 * width and direction that AddToList and later moves use, so it should come first. Refresh shrinks
 * and destroys chosen children, then tweens the survivors into closed-up slots.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using GameFramework;

namespace PK_Game
{
    public class PKElasticList : GFMonoBehaviour
    {
        const float gap = 10;

        List<Transform> childs = new List<Transform>();
        int width;
        bool isHorizontal;

        public float moveTime = 0.3f;

        public void AddToStart(Transform[] _ts, int _childWidth, bool _isHorizontal)
        {
            Clean();

            width = _childWidth;
            isHorizontal = _isHorizontal;
            AddToList(_ts);
        }

        public void AddToList(Transform[] _ts)
        {
            for (int i = 0; i < _ts.Length; i++)
            {
                Vector3 newPos;
                if (isHorizontal)
                {
                    // Slot n sits at -(width + gap) * n. For example, with width 50 the third
                    // child (Count 2) lands at x = -(50 + 10) * 2 = -120.
                    newPos = new Vector3(-(width + gap) * childs.Count, 0, 0);
                }
                else
                {
                    newPos = new Vector3(0, -(width + gap) * childs.Count, 0);
                }

                _ts[i].localPosition = newPos;
                childs.Add(_ts[i]);
            }
        }

        public void Refresh(int[] _pos)
        {
            //remove
            List<int> removeList = new List<int>();
            for (int i = 0; i < _pos.Length; i++)
            {
                // Indices refer to positions in childs before anything is removed, because the
                // list is only changed after every listed child is handled.
                DestroyChild(childs[_pos[i]]);
                removeList.Add(_pos[i]);
            }
            // Sorting and then removing from the highest index down keeps the remaining indices
            // valid. Removing index 1 first would shift the child at 3 to 2.
            removeList.Sort();
            for (int i = removeList.Count - 1; i >= 0; i--)
            {
                childs.RemoveAt(removeList[i]);
            }

            //move
            for (int i = 0; i < childs.Count; i++)
            {
                // Each survivor tweens to the slot of its new index, using the same spacing
                // formula as AddToList.
                MoveChild(childs[i], i);
            }
        }

        void DestroyChild(Transform _t)
        {
            if (_t == null) return;

            DOTween.To(()=> _t.localPosition, (_pos) => _t.localPosition = _pos, _t.localPosition + new Vector3(0, -100, 0), moveTime).PlayForward();
            DOTween.To(()=> _t.localScale, (_scale) => _t.localScale = _scale, Vector3.zero, moveTime).PlayForward();
            // The child drops 100 units and scales to zero, and its GameObject is destroyed after
            // 0.55 s regardless of moveTime.
            Destroy(_t.gameObject, 0.55f);
        }
        void MoveChild(Transform _t, int _i)
        {
            Vector3 newPos;
            if (isHorizontal)
            {
                newPos = new Vector3(-(width + gap) * _i, 0, 0);
            }
            else
            {
                newPos = new Vector3(0, -(width + gap) * _i, 0);
            }

            DOTween.To(() => _t.localPosition, (_pos) => _t.localPosition = _pos, newPos, moveTime).PlayForward();
        }

        void Clean()
        {
            for (int i = 0; i < childs.Count; i++)
            {
                // Children are destroyed at once, without the shrink animation.
                Destroy(childs[i].gameObject);
            }
            childs.Clear();
        }
    }
}
