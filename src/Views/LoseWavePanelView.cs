using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class LoseWavePanelView : BasePanelView
    {
        public void Init() { }
        public void OnTimeWarpButtonClick() { }
    }
}
