using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class LoadingScreenView : BaseUIView
    {
        public void Init() { }
        public bool IsShowing() { return gameObject.activeInHierarchy; }
        public void PlayCloseAnimation() { }
    }
}
