using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class ServerLoadingPanelView : BasePanelView
    {
        public void Init() { }
    }
}
