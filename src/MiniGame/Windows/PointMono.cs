/*
 * Displays one map level marker and sets its look from the player's progress. SetData places the
 * marker and compares the level's city and id with the stored current city and point, choosing
 * passed, current or locked. SetPoint then switches on the matching child, lights earned stars for
 * passed levels and sets the click handler. Awake must run before SetData, because SetPoint uses
 * the child references Awake caches. A click on a passed or current marker hands the level data to
 * CheckPointManager and opens CHECKPOINT_MAP_TARGET.
 */
namespace MiniGame.Windows
{
    using System.Collections.Generic;
    using MiniGame.Core;
    using MiniGame.DataBase;
    using MiniGame.VO;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 地图关卡
    /// </summary>
    public class PointMono : MonoBehaviour
    {
        private MPointVO _mPointVo;
        private DBMapVO _dbMapVO;
        private DBMPointVO _dbPointVO;
        private GameObject _passedObj;
        private GameObject _passingObj;
        private GameObject _lockedObj;
        private GameObject _starObj;

        /// <summary>
        /// The three star icons under passed, in order; a star count of n lights the first n.
        /// </summary>
        private List<GameObject> _starList;
        /// <summary>
        /// Number labels for all three states; each one gets the level id, so whichever state is
        /// shown displays it.
        /// </summary>
        private List<Text> _numList;

        private void Awake()
        {
            _passedObj = transform.FindChild("passed").gameObject;
            _passingObj = transform.FindChild("passing").gameObject;
            _lockedObj = transform.FindChild("locked").gameObject;
            _starList = new List<GameObject> () { 
                            transform.FindChild("passed/star_00").gameObject,
                            transform.FindChild("passed/star_01").gameObject,
                            transform.FindChild("passed/star_02").gameObject
                        };

            _numList = new List<Text>() { 
                            transform.FindChild("passed/num").GetComponent<Text>(),
                            transform.FindChild("passing/num").GetComponent<Text>(),
                            transform.FindChild("locked/num").GetComponent<Text>()
                        };
        }

        public void SetData(MPointVO pointVO)
        {
            _mPointVo = pointVO;

            // A null level hides the marker, and _mPointVo is still overwritten with null.
            if (pointVO != null)
            {
                _dbMapVO = DBMapManager.Instance.dbMapVO;

                transform.localPosition = pointVO.position;
                transform.localScale = Vector3.one;

                // Progress is ordered by city first, then point. Any level in an earlier city is
                // passed. In the current city, lower ids are passed, the equal id is current and
                // higher ids are locked. Any later city is locked. Example: with progress at city
                // 2, point 5, a level in city 2 with id 3 is passed, id 5 is current and id 7 is
                // locked.
                if (pointVO.cityid < _dbMapVO.city)
                {
                    SetPoint(1);
                }
                else
                {
                    if (pointVO.cityid == _dbMapVO.city)
                    {
                        if (pointVO.id < _dbMapVO.point)
                        {
                            SetPoint(1);
                        }
                        else
                        {
                            if (pointVO.id == _dbMapVO.point)
                            {
                                SetPoint(0);
                            }
                            else
                            {
                                SetPoint(-1);
                            }
                        }
                    }
                    else
                    {
                        SetPoint(-1);
                    }
                }

                gameObject.SetActive(true);
            }
            else
            {
                Hide();
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Drops the cached references and clears the lists; the objects themselves are not
        /// destroyed.
        /// </summary>
        public void Despose()
        {
            _passedObj = null;
            _passingObj = null;
            _lockedObj = null;
            _starObj = null;

            if (_starList != null)
            {
                _starList.Clear();
            }

            _starList = null;

            if (_numList != null)
            {
                _numList.Clear();
            }

            _numList = null;
        }

        /// <summary>
        /// State 1 means passed, 0 means current and any other value means locked. All three
        /// children are switched off first, so exactly one ends up active.
        /// </summary>
        private void SetPoint(int state)
        {
            _passedObj.SetActive(false);
            _passingObj.SetActive(false);
            _lockedObj.SetActive(false);

            if (state == 1)
            {
                _passedObj.SetActive(true);
                // The saved record key is cityid_id, so city 2, point 3 gives 2_3. A passed level
                // needs such a record, since its star field is read next.
                _dbPointVO = MiniGame.DataBase.DBMapManager.Instance.GetDBPointByKey(_mPointVo.cityid + "_" + _mPointVo.id);

                for (int i = 0; i < _starList.Count; i++)
                {
                    _starObj = _starList[i];
                    // Star i is lit while its index is below the saved star count; 2 stars light
                    // star_00 and star_01.
                    if (_dbPointVO.star > i)
                    {
                        _starObj.SetActive(true);
                    }
                    else
                    {
                        _starObj.SetActive(false);
                    }
                }

                EventTriggerListener.Get(gameObject).onClick = OnClickHandler;
            }
            else
            {
                if (state == 0)
                {
                    _passingObj.SetActive(true);
                    EventTriggerListener.Get(gameObject).onClick = OnClickHandler;
                }
                else
                {
                    _lockedObj.SetActive(true);
                    // Locked markers have their click handler set to null.
                    EventTriggerListener.Get(gameObject).onClick = null;
                }
            }

            for (int i = 0; i < _numList.Count; i++)
            {
                _numList[i].text = _mPointVo.id.ToString();
            }
        }

        /// <summary>
        /// Passes this marker's level to CheckPointManager before opening CHECKPOINT_MAP_TARGET.
        /// </summary>
        private void OnClickHandler(GameObject go)
        {
            CheckPointManager.Instance.SetData(_mPointVo);
            WindowsManager.Instance.ShowWindow(WindowsType.CHECKPOINT_MAP_TARGET);
        }
    }
}
