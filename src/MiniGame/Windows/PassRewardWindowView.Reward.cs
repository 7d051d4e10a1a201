using System.Collections;
using System.Linq;
using MiniGame.Core;
using MiniGame.FrameWork;
using UnityEngine;

namespace MiniGame.Windows
{
    public partial class PassRewardWindowView
    {
        /// <summary>
        /// After the free flip of card <paramref name="name"/> (its turn and the "Get" popup, 1.5 s),
        /// the other face-down cards turn over on rewards drawn from the paid pool
        /// (PayTypeEum.CostCash); these wait in _passRewardVos, and the buy-all button shows what
        /// OnAllClick will charge for them in the first one's currency: their prices added up. The
        /// VIP card keeps its own free flip.
        /// </summary>
        private IEnumerator WaitReward(string name)
        {
            yield return new WaitForSeconds(1.5f);
            // The window was closed and opened again meanwhile: the new Show has reset the cards.
            if (!Bools["First"])
            {
                yield break;
            }
            for (int i = 0; i < RewardStrings.Length; i++)
            {
                var rewardName = RewardStrings[i];
                if (rewardName.Equals(name) || rewardName.Equals(RewardStrings[5]))
                {
                    continue;
                }
                if (!GoDictionary.ContainsKey(rewardName))
                {
                    continue;
                }
                SetRewardData((int)PayTypeEum.CostCash, rewardName);
                // A card with nothing drawn for it stays face down.
                if (!_passRewardVos.ContainsKey(rewardName))
                {
                    continue;
                }
                FrameRefreshManager.Instance.StartCoroutine(WritheAnim(rewardName));
            }
            if (!_passRewardVos.Any())
            {
                Buttons[NamStrings[2]].enabled = false;
                Images[NamStrings[2]].color = Color.gray;
                yield break;
            }
            var passRewardVo = _passRewardVos.Values.First();
            ImageDictionary[NamStrings[2]][NamStrings[2]].overrideSprite =
                PoolManager.Instance.GetSprite("Icon/" + (passRewardVo.PriceType == (int)PayTypeEum.CostCoin ? "gold_icon" : "diamond_icon"));
            TextDictionary[NamStrings[2]][NamStrings[2]].text = _passRewardVos.Values.Where(x => x.PriceType == passRewardVo.PriceType).Sum(x => (int)x.Price).ToString();
        }
    }
}
