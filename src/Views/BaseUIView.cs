/*
 * Gives each view lazily cached access to the shared services, and a list of subscriptions tied to
 * the view's life. Getters built on SC.TryResolve keep no null result, so they look again on every
 * read until one is found. Subscriptions collect through AddDisposable and are disposed together
 * by ClearDisposables, which OnDestroy calls when Unity destroys the view.
 */
using System;
using System.Collections.Generic;
using Melsatra;
using Melsatra.TrackEventService;
using MTD.Managers;
using MTD.Services;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// Base of every view: the services it reads, found on first use, and the subscriptions it holds
    /// until ClearDisposables or its destruction.
    /// </summary>
    public class BaseUIView : MonoBehaviour
    {
        private IUserService _userService;
        private ViewManager _viewManager;
        private SoundManager _soundManager;
        private MtdFacebookService _facebookService;
        private ServerEventService _serverEventService;
        private ITrackEventService _trackEventService;
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        public IUserService UserService
        {
            get
            {
                if (_userService == null)
                {
                    // Only a non-null result sticks; while the out value is null, each later read
                    // of UserService calls TryResolve again.
                    SC.TryResolve(out _userService);
                }
                return _userService;
            }
        }

        public ViewManager ViewManager
        {
            get
            {
                if (_viewManager == null)
                {
                    // FindObjectOfType scans the scene and returns null when no ViewManager
                    // exists. Unity's overloaded null check also treats a destroyed ViewManager as
                    // null, so a replacement is searched for.
                    _viewManager = FindObjectOfType<ViewManager>();
                }
                return _viewManager;
            }
        }

        public SoundManager SoundManager
        {
            get
            {
                if (_soundManager == null)
                {
                    _soundManager = SC.Resolve<SoundManager>();
                }
                return _soundManager;
            }
        }

        protected MtdFacebookService FacebookService
        {
            get
            {
                if (_facebookService == null)
                {
                    SC.TryResolve(out _facebookService);
                }
                return _facebookService;
            }
        }

        protected ServerEventService ServerEventService
        {
            get
            {
                if (_serverEventService == null)
                {
                    SC.TryResolve(out _serverEventService);
                }
                return _serverEventService;
            }
        }

        protected ITrackEventService TrackEventService
        {
            get
            {
                if (_trackEventService == null)
                {
                    SC.TryResolve(out _trackEventService);
                }
                return _trackEventService;
            }
        }

        public void AddDisposable(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        public void ClearDisposables()
        {
            foreach (IDisposable disposable in _disposables)
            {
                disposable.Dispose();
            }
            // Emptying the list after disposing keeps a second call, or the later OnDestroy, from
            // disposing the same subscriptions twice.
            _disposables.Clear();
        }

        /// <summary>Views that show texts of the current language write them again here.</summary>
        public virtual void RefreshLanguage()
        {
        }

        protected virtual void OnDestroy()
        {
            // Overrides must call base.OnDestroy, as BasePanelView does, or the view's
            // subscriptions are never disposed.
            ClearDisposables();
        }
    }
}
