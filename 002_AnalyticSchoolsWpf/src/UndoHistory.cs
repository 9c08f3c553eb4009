using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Analytic.Schools.Wpf
{
    public class UndoHistory
    {
        #region Properties
        List<string> States { get; set; } = new List<string>();
        public bool CanUndo => Index > 0 && Index < States.Count;
        public bool CanRedo => Index >= 0 && Index < States.Count - 1;
        private int Index { get; set; }
        public bool HasStates => States.Any();
        public string ActiveState
        {
            get
            {
                if (Index < 0 || Index >= States.Count)
                    return null;

                return States[Index];
            }
        }
        #endregion

        public void Clear()
        {
            Trace.WriteLine("clearing undo history");
            States.Clear();
            Index = 0;
        }

        public void AddState(string newState)
        {
            if (ActiveState != newState)
            {
                if (HasStates && States.Count > Index + 1)
                {
                    // if we are at the end of our undo history, don't touch it
                    Trace.WriteLine("creating undo checking -- removing unused");
                    States = States.Take(Index + 1).ToList();
                }

                Trace.WriteLine("creating undo checking -- adding to end");
                States.Add(newState);
                Index++;
            }

            if (Index >= States.Count)
            {
                Index = States.Count - 1;
            }

            Trace.WriteLine($", UHC={States.Count}, UI={Index}");
        }

        public string Undo(string currentState)
        {
            if (currentState == ActiveState && States.Count > 1)
            {
                // current state is the same as the index, so working our way back
                //   from the end of the undo cojunction
                Index--;
                Trace.WriteLine($"undo: unchaged, go back one, UHC={States.Count}, UI={Index}");
            }
            else if (currentState != ActiveState)
            {
                // current state is different than index, so stay where we are
                //   to be able to redo and what we changed (on the way back)
                Trace.WriteLine($"undo: changed, stay in place, UHC={States.Count}, UI={Index}");
            }

            if (Index < 0)
            {
                Index = 0;
                Trace.WriteLine($"undo: invalid index -- back to zero, UHC={States.Count}, UI={Index}");
            }

            return ActiveState;
        }

        public string Redo()
        {
            if (!CanRedo)
                return ActiveState;

            Index++;
            Trace.WriteLine($"redo starting, UHC={States.Count}, UI={Index}");
            return States[Index];
        }
    }
}
