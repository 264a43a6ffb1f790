/*
 * Undo/redo history of collage snapshots for the editor: a list of cloned states and an index to
 * the one shown. Reset seeds the chain from the live collage object. Later edits change that same
 * object, and AddCheckPoint or the debounced AddDelayedCheckPoint snapshots it. Undo and Redo only
 * move the index, and CurrentState hands out a clone so callers cannot change stored snapshots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Galdaria.Common.Portable.Helpers;
using GalaSoft.MvvmLight;
namespace Phototastic.Common.Environment
{
    public class UndoRedoChain : ObservableObject
    {
        private CollageState _state;
        private const int DelayInMillis = 300;
        public bool CanUndo => _currentStateIndex > 0;

        public bool CanRedo => (_currentStateIndex >= 0) && (_currentStateIndex < (_chain.Count - 1));

        public CollageState CurrentState => _currentStateIndex >= 0 ? _chain[_currentStateIndex].Clone() : null;

        private readonly List<CollageState> _chain = new List<CollageState>();
        private readonly Stopwatch _delayStopwatch = new Stopwatch();
        
        /// <summary>
        /// -1 means an empty chain; CanUndo needs an index above 0, and CanRedo needs a later
        /// entry.
        /// </summary>
        private int _currentStateIndex = -1;

        public UndoRedoChain()
        {
            Clear();
        }

        public void Reset(CollageState state)
        {
            Clear();
            Dbg.IsNotNull(state);
            if (state != null)
            {
                _state = state;
            }
            AddCheckPoint();
        }

        public void Clear()
        {
            _currentStateIndex = -1;
            _chain.Clear();
        }

        public void AddCheckPoint([CallerMemberName] string caller = null)
        {
            try
            {
                // Skips when no collage is tracked or the live state equals the shown snapshot,
                // which avoids duplicate entries.
                if (_state == null || _state.Equals(CurrentState))
                {
                    return;
                }
                var copy = _state.Clone();

                // Recording after an undo drops the redo branch: chain [A,B,C] at index 1 plus a
                // new D gives [A,B,D] at index 2.
                var startIndexToDelete = _currentStateIndex + 1;
                var numberOfItemsToDelete = _chain.Count - startIndexToDelete;
                if(numberOfItemsToDelete > 0)
                    _chain.RemoveRange(startIndexToDelete, numberOfItemsToDelete);

                _chain.Add(copy);
                _currentStateIndex++;
                RaiseChanged();
                CommonAppEnvironment.Current.Analytics.LogCollageState("AddCheckpoint - " + caller, _state);
            }
            catch (Exception e)
            {
                CommonAppEnvironment.Current.Analytics.LogHandledException(e, nameof(AddCheckPoint));
            }
        }
        
        /// <summary>
        /// Debounces bursts of calls. A call made while a wait is pending only restarts the
        /// stopwatch. The first caller polls every 300 ms until delayTime has passed since the last
        /// call, then records one checkpoint. For example, with calls at 0 and 200 ms, the checks
        /// run at 300 (100 elapsed) and 600 (400 elapsed), and the checkpoint is recorded at 600.
        /// </summary>
        public async void AddDelayedCheckPoint(int delayTime = DelayInMillis)
        {
            if (_delayStopwatch.IsRunning)
            {
                _delayStopwatch.Restart();
                return;
            }
            _delayStopwatch.Start();
            while (_delayStopwatch.ElapsedMilliseconds < delayTime)
            {
                await Task.Delay(DelayInMillis);
            }
            _delayStopwatch.Reset();
            AddCheckPoint();
        }
        /// <summary>
        /// Throws InvalidOperationException instead of ignoring the call, so callers check CanUndo
        /// or CanRedo first.
        /// </summary>
        public void Undo()
        {
            if (!CanUndo) throw new InvalidOperationException("Can't undo");

            _currentStateIndex--;
            RaiseChanged();
        }

        public void Redo()
        {
            if (!CanRedo) throw new InvalidOperationException("Can't redo");

            _currentStateIndex++;
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            RaisePropertyChanged(() => CanUndo);
            RaisePropertyChanged(() => CanRedo);
        }
    }
}
