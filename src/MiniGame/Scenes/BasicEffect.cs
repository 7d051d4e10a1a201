/*
 * A component that collects the ParticleSystem components found on its direct children at Awake
 * and plays, pauses or clears them together. Playing also activates the GameObject and Clear
 * deactivates it, so the effect is hidden between uses. Children added after Awake are not
 * included.
 */
using MiniGame;
using MiniGame.Scenes;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Basic effect.
/// </summary>
namespace MiniGame.Scenes
{
    public class BasicEffect : MonoBehaviour
    {
        private List<ParticleSystem> list = null;

        // 设置粒子列表.
        private void Awake()
        {
            list = new List<ParticleSystem>();

            // Only direct children are scanned, not deeper descendants, and children without a
            // ParticleSystem are skipped.
            int num = this.transform.childCount;
            Transform tempTran = null;
            ParticleSystem tempParSys = null;
            for (int i = 0; i < num; i++)
            {
                tempTran = this.transform.GetChild(i);
                if (tempTran != null)
                {
                    tempParSys = tempTran.gameObject.GetComponent<ParticleSystem>();
                    if (tempParSys != null)
                    {
                        this.list.Add(tempParSys);
                    }
                }
            }
        }
        //外部借口.


        //播放特效.
        public void Play()
        {
            ParPlay();
        }

        //播放特效，并且设置其朝向。
        public void Play(Vector3 worldPos, Vector3 front)
        {
            this.transform.position = worldPos;
            // A zero front vector keeps the current rotation. Otherwise the effect faces from
            // worldPos toward worldPos + front; for example, front (0,0,1) faces +z.
            if (front != Vector3.zero)
            {
                this.transform.LookAt(worldPos + front);
            }

            this.ParPlay();
        }

        //暂停特效.
        public void Stop()
        {
            if (list == null)
            {
                return;
            }

            foreach (var par in list)
            {
                if (par != null)
                {
                    // Pause keeps particles on screen, and the GameObject stays active.
                    par.Pause();
                }
            }
        }

        //关闭特效.
        public void Clear()
        {
            // Deactivation happens before the null check, so even an effect with no list is
            // hidden.
            this.gameObject.SetActive(false);

            if (this.list == null)
            {
                return;
            }

            foreach (ParticleSystem par in this.list)
            {
                if (par != null)
                {
                    par.Stop();
                    // Clear after Stop removes particles already emitted, so the next Play starts
                    // empty.
                    par.Clear();
                }
            }
        }

        #region local method.
        //播放粒子特效.
        private void ParPlay()
        {
            // If the GameObject has been inactive since this component was added, Unity runs Awake
            // on this activation, so list is filled before the loop below reads it.
            this.gameObject.SetActive(true);

            if (this.list == null)
            {
                return;
            }

            foreach (ParticleSystem par in list)
            {
                if (par != null)
                {
                    par.Play();
                }
            }
        }
        #endregion
    }
}
