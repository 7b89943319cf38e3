/*
 * Holds particle prefabs and spawns temporary copies of them, each destroyed after its play time.
 * OnSetContinuousPlayback chains several entries so that each starts after the previous one by
 * raising the prefabs' start delays before copying them. Afterward it resets every prefab's delay
 * to zero.
 */
using UnityEngine;

namespace App.Controller.Common
{
    public class ParticleSystemController : MonoBehaviour
    {

        public GameObject[] particleList;

        void Start()
        {

        }

        /// <summary>
        /// Entries are destroyed and set to null, so later play calls skip them.
        /// </summary>
        public void OnUnLoadParticleList()
        {
            for (int i = 0; i < particleList.Length; ++i)
            {
                if (particleList[i] != null)
                {
                    Destroy(particleList[i]);
                    particleList[i] = null;
                }
            }
        }

        public void OnPlayParticle(int particlePlayNum)
        {
            if (particleList[particlePlayNum] != null)
            {
                // A copy is spawned and destroyed after its duration, and the prefab itself is
                // left in place; an index outside the array throws.
                Destroy(Instantiate(particleList[particlePlayNum].gameObject), particleList[particlePlayNum].particleSystem.duration);
            }   
        }

        public void OnSetContinuousPlayback(params int[] playListNum)
        {
            for (int i = 0; i < playListNum.Length; ++i)
            {
                // The chain stops at the first missing entry; the delay reset below still runs.
                if (particleList[playListNum[i]] == null)
                {
                    break;
                }
                if (0 != i)
                {
                    // The prefab's own delay is raised before it is copied, so the copy inherits
                    // it. Example: durations 2 and 3 with zero delays give the second entry a
                    // delay of 2, so it starts when the first ends, and its copy lives 3+2+0=5.
                    particleList[playListNum[i]].particleSystem.startDelay += particleList[playListNum[i - 1]].particleSystem.duration + particleList[playListNum[i - 1]].particleSystem.startDelay;
                    Destroy(Instantiate(particleList[playListNum[i]]), particleList[playListNum[i]].particleSystem.duration + particleList[playListNum[i]].particleSystem.startDelay + particleList[playListNum[i - 1]].particleSystem.startDelay);
                }
                else
                {
                    Destroy(Instantiate(particleList[playListNum[i]]), particleList[playListNum[i]].particleSystem.duration + particleList[playListNum[i]].particleSystem.startDelay);
                }


            }

            // Every prefab's delay is set back to zero, so the next call starts from a clean
            // chain.
            for (int i = 0; i < particleList.Length; ++i)
            {
                if (particleList[i])
                {
                    particleList[i].particleSystem.startDelay = 0;
                }
            }
        }
    }
}
