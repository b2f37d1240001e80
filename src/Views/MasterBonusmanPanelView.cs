/*
 * Runs the master bonusman offer. Init picks one random master player skill, fills in its name,
 * description, icon and before/after values, and starts an endless glow rotation tween. Watching a
 * video needs two completions, counted in _finishIndex: the ad callback reporting a played ad, and
 * a half-second tween. Only when both have arrived does HandleAdsWatched upgrade the skill, record
 * the achievement and analytics, and close the panel. Reject clicks, watch clicks and closing are
 * ignored unless the dialog animator is on "Explain".
 */
using System;
using System.Collections.Generic;
using MTD.Business;
using Melsatra;
using Melsatra.AdsService;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

namespace MTD.Views
{
    public class MasterBonusmanPanelView : BasePanelView
    {
        public DialogAnimator DialogAnimator;
        public Text DialogText;

        public Image ImageGlow;
        public Image ImageBuff;
        public Text TextBuffName;
        public Text TextBuffDescription;

        public Text TextOrgValue;
        public Text TextFinalValue;

        /// <summary>
        /// True from the watch click until the reward is granted or the ad reports it did not play;
        /// it blocks a second watch request meanwhile and gates the reward in HandleAdsWatched.
        /// </summary>
        public bool WatchingAds;

        private UserPlayerSkill _userPlayerSkill;
        private List<Tweener> _tweenerList;


        /// <summary>
        /// Holds every tween started by Init so Close can kill them; the list is created on first
        /// use.
        /// </summary>
        private List<Tweener> TweenerList
        {
            get
            {
                if (_tweenerList == null)
                {
                    _tweenerList = new List<Tweener>();
                }

                return _tweenerList;
            }
        }

        public void Init(WavePowerups wps)
        {
            // Only chose 1 skill because the money is the same

            _userPlayerSkill = UserService.GetRandomMasterUserPlayerSkill(1)[0];
            TextBuffName.text = UserService.GetOtherText("PlayerSkillName", _userPlayerSkill.PlayerSkillId);
            TextBuffDescription.text = UserService.GetOtherText("PlayerSkillDescription", _userPlayerSkill.PlayerSkillId);

            DialogText.text = UserService.GetOtherText("MasterChallengeVideoDialog", UnityEngine.Random.Range(1, 4));

            ImageGlow.rectTransform.rotation = Quaternion.identity;
            // Turns the glow 90 degrees over 2 seconds and restarts from the identity rotation set
            // above on each loop, forever; SetUpdate(true) keeps it running on unscaled time.
            TweenerList.Add(ImageGlow.transform.DORotate(new Vector3(0f,0f,90f), 2f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart).SetUpdate(true));

            ImageBuff.sprite = ViewManager.IconAtlas.GetSprite(_userPlayerSkill.PlayerSkill.Icon);
            ImageBuff.SetNativeSize();

            // Skills 23 to 26 show the raw amounts, shortened. Skills 27 and 28 multiply the
            // amount by 100 and truncate it before adding a percent sign, so 0.15 shows as "15%".
            // At level 0 the original value is shown as 0 instead of being read from the current
            // upgrade. Ids outside 23 to 29 leave both value texts as they were.
            switch (_userPlayerSkill.PlayerSkillId)
            {
                case 23:
                case 24:
                case 25:
                    if (_userPlayerSkill.Level == 0)
                    {
                        TextOrgValue.text = "0";
                    }
                    else
                    {
                        TextOrgValue.text = Converters.ShortenNumberText((long)_userPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                    }

                    TextFinalValue.text = Converters.ShortenNumberText((long)_userPlayerSkill.NextPlayerSkillUpgrade.Amount);
                    break;
                case 26:
                    if (_userPlayerSkill.Level == 0)
                    {
                        TextOrgValue.text = "0"; 
                    }
                    else
                    {
                        TextOrgValue.text = Converters.ShortenNumberText((long)_userPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                    }

                    TextFinalValue.text = Converters.ShortenNumberText((long)_userPlayerSkill.NextPlayerSkillUpgrade.Amount);
                    break;
                case 27:
                case 28:
                    if (_userPlayerSkill.Level == 0)
                    {
                        TextOrgValue.text = "0";
                    }
                    else
                    {
                        TextOrgValue.text = Converters.ShortenNumberText((long)(_userPlayerSkill.CurrentPlayerSkillUpgrade.Amount*100)) + "%";
                    }

                    TextFinalValue.text = Converters.ShortenNumberText((long)(_userPlayerSkill.NextPlayerSkillUpgrade.Amount * 100)) + "%";
                    break;
                case 29:
                    // Shows how many obstacles are still alive against the total; for example, 3
                    // alive out of 5 gives "3" and "5". HandleAdsWatched restores obstacles for
                    // this skill.
                    int aliveObstacleCount = ViewManager.MapView.ObstacleViewList.Where(x => !x.IsDead()).Count();
                    TextOrgValue.text = aliveObstacleCount.ToString();

                    TextFinalValue.text = ViewManager.MapView.ObstacleViewList.Count.ToString();
                    break;
            }

            //Init than call this so that the value update
            RefreshLanguage();
        }

        public void OnBtnRejectClick()
        {
            // Clicks during any other animation, such as the closing one, are ignored.
            if (DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            
            // Analytics
            UserService.UpdateBonusmanAction("LeaveSadly", false, true);

            HandleClose();
        }

        /// <summary>
        /// Resolved from SC on first access; it stays null if resolution fails and is tried again
        /// on the next access.
        /// </summary>
        private IAdsService AdsService
        {
            get
            {
                if (_AdsService == null)
                {
                    SC.TryResolve(out _AdsService);
                }
                return _AdsService;
            }
        }

        public void OnBtnWatchVideoClick()
        {
            if (DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            // With no ad service, or no ad ready for the default zone, the no-ads panel opens and
            // this offer stays open.
            if (AdsService == null || !AdsService.HasAds(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey))
            {
                ViewManager.NoAdsPanelView.Show(true);
                ViewManager.NoAdsPanelView.Init();
            }
            else if (!WatchingAds)
            {
                // reset is very important
                _finishIndex = 0;

                // The counter was just zeroed so that a late tween completion from an earlier
                // unplayed ad cannot count toward this attempt; the flag then blocks repeat
                // clicks.
                WatchingAds = true;
                SoundManager.PlayButtonGeneral();
                // Game sound is paused for the ad and resumed in the callback whether or not the
                // ad played.
                SoundManager.Pause();
                AdsService.PlayAd(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey, (bool played) =>
                {
                    // An ad that did not play grants nothing; the offer stays for another try.
                    if (played)
                    {
                        _finishIndex++;
                    }
                    else
                    {
                        WatchingAds = false;
                    }
                    SoundManager.Resume();
                    HandleAdsWatched();
                });

                // Tweening to scale 1 serves as a 0.5-second unscaled timer, and its completion is
                // the second count, so the reward waits at least this long even if the ad finishes
                // sooner.
                transform.DOScale(1f, 0.5f).SetUpdate(true).OnComplete(() => {
                    _finishIndex++;
                    HandleAdsWatched();
                });
            }
        }

        private IAdsService _AdsService;

        private int _finishIndex = 0;

        public void HandleAdsWatched()
        {
            // Needs both counts: an ad that played (1) followed by the timer (2) grants the
            // reward. An unplayed ad clears WatchingAds, so the timer's count alone never grants
            // it.
            if (WatchingAds && _finishIndex == 2)
            {
                Debug.Log("update ads achievement");
                WatchingAds = false;
                _finishIndex = 0;
                UserService.UpdateAchievementAmount("WatchVideo", 1);

                UserService.UpgradeUserPlayerSkill(_userPlayerSkill, false);

                if (_userPlayerSkill.PlayerSkillId == 29)
                {
                    UserService.RestoreObstacle();
                }

                // Analytics
                UserService.UpdateBonusmanAction("Leave", false, true);

                HandleClose();
            }
        }

        /// <summary>
        /// Acts only while the animator reports "Explain"; it plays the ending animation, then
        /// waits on a 0.15-second unscaled tween before calling Close and the optional callback.
        /// </summary>
        private void HandleClose(Action cb = null)
        {
            if (DialogAnimator.CurrentAnimation == "Explain")
            {
                SoundManager.PlayButtonClose();

                ClearDisposables();

                DialogAnimator.StopAnimation();
                DialogAnimator.PlayAnimation("ExplainEnd");
                DialogAnimator.AppendAnimation("None", true);

                DialogAnimator.transform.DOScale(1f, 0.15f).SetUpdate(true).OnComplete(() =>
                {
                    Close();
                    if (cb != null)
                    {
                        cb();
                    }
                });
            }
        }

        /// <summary>
        /// Kills the glow tween before the base close runs.
        /// </summary>
        public override void Close()
        {
            StopAllAnimation();
            base.Close();
        }

        private void StopAllAnimation()
        {
            for (int i = 0; i < TweenerList.Count; i++)
            {
                TweenerList[i].Kill();
            }
            
            // Cleared so that a later Init starts with an empty list.
            TweenerList.Clear();
        }

    }
}
