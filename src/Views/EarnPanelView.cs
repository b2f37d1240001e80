using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class EarnPanelView : BasePanelView
    {
        public void Init(string currencyType, long amount, bool resumeGame, Action cb) { }
        public void Init(int eventId, int amount, bool resumeGame, Action cb) { }
        public void OnConfirmButtonClick() { }
    }
}
