// Android stand-in: FragmentManager and FragmentTransaction: add/replace/remove, back stack, lifecycle in Android's order.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<Fragment> _active = new List<Fragment>();
        private readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();
        private readonly List<Action> _pending = new List<Action>();
        private readonly List<IOnBackStackChangedListener> _listeners = new List<IOnBackStackChangedListener>();
        private bool _execPosted;
        private int _activityState;
        private int _nextIndex;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            _activity = activity;
            ParentFragment = parent;
        }

        internal Fragment ParentFragment { get; }
        internal FragmentActivity HostActivity => _activity ?? ParentFragment?.Host;
        internal int HostState => _activity != null ? _activityState : ParentFragment == null || ParentFragment.Host == null ? 0 : ParentFragment.ChildCap;
        internal bool IsAddedFragment(Fragment f) => _added.Contains(f);
        internal IEnumerable<Fragment> Added => _added;

        public interface IOnBackStackChangedListener : Android.Runtime.IJavaObject { void OnBackStackChanged(); }

        public interface IBackStackEntry : Android.Runtime.IJavaObject
        {
            int Id { get; }
            string Name { get; }
        }

        public event EventHandler BackStackChanged;
        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => _listeners.Add(listener);
        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) => _listeners.Remove(listener);

        public virtual FragmentTransaction BeginTransaction() => new BackStackRecord(this);

        public virtual Fragment FindFragmentById(int id)
            => _added.LastOrDefault(f => f.ContainerId == id) ?? _active.LastOrDefault(f => f.ContainerId == id);

        public virtual Fragment FindFragmentByTag(string tag)
            => tag == null ? null : _added.LastOrDefault(f => f.Tag == tag) ?? _active.LastOrDefault(f => f.Tag == tag);

        public virtual IList<Fragment> Fragments => _added.ToList();
        public virtual int BackStackEntryCount => _backStack.Count;
        public virtual IBackStackEntry GetBackStackEntryAt(int index) => _backStack[index];
        /// <summary>
        /// Only an activity's manager can report destroyed here, and a child manager always answers
        /// false. On Android, a child manager turns destroyed once its parent fragment is
        /// destroyed.
        /// </summary>
        public virtual bool IsDestroyed => _activity != null && _activity.State < 0;
        /// <summary>
        /// Always false, as nothing saves state here, while Android answers true after the host has
        /// saved its state.
        /// </summary>
        public virtual bool IsStateSaved => false;

        public virtual void PopBackStack() => Enqueue(() => PopState(null, -1, 0));
        public virtual void PopBackStack(string name, int flags) => Enqueue(() => PopState(name, -1, flags));
        public virtual void PopBackStack(int id, int flags) => Enqueue(() => PopState(null, id, flags));

        public virtual bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            return PopState(null, -1, 0);
        }

        public virtual bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            return PopState(name, -1, flags);
        }

        public virtual bool ExecutePendingTransactions()
        {
            var did = false;
            while (_pending.Count > 0)
            {
                var actions = _pending.ToArray();
                _pending.Clear();
                foreach (var a in actions) a();
                did = true;
            }
            return did;
        }

        internal void Enqueue(Action action)
        {
            _pending.Add(action);
            if (_execPosted) return;
            _execPosted = true;
            MainThread.Current.Post(() =>
            {
                _execPosted = false;
                if (HostActivity == null && _activity == null && ParentFragment != null && ParentFragment.Host == null) { _pending.Clear(); return; }
                ExecutePendingTransactions();
            });
        }

        internal int AllocateIndex() => _nextIndex++;

        // ---- executing transactions ----

        internal void Execute(BackStackRecord record)
        {
            var ups = new List<Fragment>();
            var downs = new List<Fragment>();
            foreach (var op in record.Ops)
            {
                switch (op.Command)
                {
                    case Cmd.Add:
                        Attach(op.Fragment, op.ContainerId, op.Tag);
                        ups.Add(op.Fragment);
                        break;
                    case Cmd.Replace:
                        foreach (var old in _added.Where(x => x.ContainerId == op.ContainerId && x != op.Fragment).ToList())
                        {
                            Detach(old);
                            op.Removed.Add(old);
                            downs.Add(old);
                        }
                        Attach(op.Fragment, op.ContainerId, op.Tag);
                        ups.Add(op.Fragment);
                        break;
                    case Cmd.Remove:
                        Detach(op.Fragment);
                        downs.Add(op.Fragment);
                        break;
                    case Cmd.Hide: SetHidden(op.Fragment, true); break;
                    case Cmd.Show: SetHidden(op.Fragment, false); break;
                    case Cmd.Detach: op.Fragment.Detached = true; _added.Remove(op.Fragment); downs.Add(op.Fragment); break;
                    case Cmd.Attach: op.Fragment.Detached = false; if (!_added.Contains(op.Fragment)) _added.Add(op.Fragment); ups.Add(op.Fragment); break;
                }
            }
            if (record.AddToBackStackRequested)
            {
                record.BumpNesting(1);
                _backStack.Add(record);
            }
            Move(downs, ups);
            if (record.AddToBackStackRequested) NotifyBackStackChanged();
        }

        private void Pop(BackStackRecord record)
        {
            var ups = new List<Fragment>();
            var downs = new List<Fragment>();
            record.BumpNesting(-1);
            foreach (var op in Enumerable.Reverse(record.Ops))
            {
                switch (op.Command)
                {
                    case Cmd.Add:
                        Detach(op.Fragment);
                        downs.Add(op.Fragment);
                        break;
                    case Cmd.Replace:
                        Detach(op.Fragment);
                        downs.Add(op.Fragment);
                        foreach (var old in op.Removed)
                        {
                            Attach(old, old.ContainerId, old.Tag);
                            ups.Add(old);
                        }
                        break;
                    case Cmd.Remove:
                        Attach(op.Fragment, op.Fragment.ContainerId, op.Fragment.Tag);
                        ups.Add(op.Fragment);
                        break;
                    case Cmd.Hide: SetHidden(op.Fragment, false); break;
                    case Cmd.Show: SetHidden(op.Fragment, true); break;
                    case Cmd.Detach: op.Fragment.Detached = false; if (!_added.Contains(op.Fragment)) _added.Add(op.Fragment); ups.Add(op.Fragment); break;
                    case Cmd.Attach: op.Fragment.Detached = true; _added.Remove(op.Fragment); downs.Add(op.Fragment); break;
                }
            }
            _backStack.Remove(record);
            Move(downs, ups);
        }

        private bool PopState(string name, int id, int flags)
        {
            var count = _backStack.Count;
            if (count == 0) return false;
            int index;
            if (name == null && id < 0 && (flags & PopBackStackInclusive) == 0) index = count - 2;
            else if (name == null && id < 0) index = -1;
            else
            {
                bool Match(BackStackRecord r) => name != null ? r.Name == name : r.Id == id;
                index = count - 1;
                while (index >= 0 && !Match(_backStack[index])) index--;
                if (index < 0) return false;
                if ((flags & PopBackStackInclusive) != 0)
                {
                    index--;
                    while (index >= 0 && Match(_backStack[index])) index--;
                }
            }
            if (index == count - 1) return false;
            for (var i = count - 1; i > index; i--) Pop(_backStack[i]);
            NotifyBackStackChanged();
            return true;
        }

        private void NotifyBackStackChanged()
        {
            foreach (var l in _listeners.ToArray()) l.OnBackStackChanged();
            BackStackChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Attach(Fragment f, int containerId, string tag)
        {
            // Adding a fragment that is already in this manager's added list is not rejected here.
            // Android's add throws IllegalStateException with "Fragment already added".
            if (f.Manager != null && f.Manager != this && f.State > 0)
                throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
            if (!_active.Contains(f)) _active.Add(f);
            if (!_added.Contains(f)) _added.Add(f);
            f.Manager = this;
            f.Removing = false;
            f.Detached = false;
            if (containerId != 0) f.ContainerId = containerId;
            if (tag != null) f.Tag = tag;
        }

        private void Detach(Fragment f)
        {
            _added.Remove(f);
            f.Removing = true;
        }

        private void SetHidden(Fragment f, bool hidden)
        {
            if (f.Hidden == hidden) return;
            f.Hidden = hidden;
            if (f.View != null) f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            f.OnHiddenChanged(hidden);
            if (f.HasOptionsMenu) HostActivity?.InvalidateOptionsMenu();
        }

        private void Move(List<Fragment> downs, List<Fragment> ups)
        {
            foreach (var f in downs) MoveToExpected(f);
            foreach (var f in ups) MoveToExpected(f);
            if (downs.Concat(ups).Any(f => f.HasOptionsMenu)) HostActivity?.InvalidateOptionsMenu();
        }

        // ---- states ----

        /// <summary>The activity moved to <paramref name="state"/>: its fragments follow.</summary>
        internal void DispatchState(int state)
        {
            _activityState = state;
            MoveAll();
        }

        internal void MoveAll()
        {
            foreach (var f in _active.ToList()) MoveToExpected(f);
        }

        private int Expected(Fragment f)
        {
            var target = HostState;
            if (!_added.Contains(f)) target = f.BackStackNesting > 0 && f.Removing ? Math.Min(target, Fragment.Created) : (f.Detached ? Math.Min(target, Fragment.Created) : Fragment.Initializing);
            return target;
        }

        private void MoveToExpected(Fragment f)
        {
            MoveTo(f, Expected(f));
            if (f.State == Fragment.Initializing && !_added.Contains(f))
            {
                _active.Remove(f);
                f.Manager = null;
            }
        }

        private void MoveTo(Fragment f, int target)
        {
            while (f.State < target)
            {
                StepUp(f);
                f.ChildCap = f.State;
                f.ChildManagerIfAny?.MoveAll();
            }
            while (f.State > target)
            {
                f.ChildCap = f.State - 1;
                f.ChildManagerIfAny?.MoveAll();
                StepDown(f);
            }
        }

        private void StepUp(Fragment f)
        {
            switch (f.State)
            {
                case Fragment.Initializing:
                    f.Host = HostActivity;
                    f.Manager = this;
                    // Overrides are not checked for calling their base method. Android throws
                    // SuperNotCalledException when a lifecycle override skips it.
                    f.OnAttach(f.Host);
                    // Saved state is never restored: this and the other lifecycle calls in this
                    // manager pass a null bundle. Android passes the saved state after recreation.
                    if (!f.EverCreated) { f.EverCreated = true; f.OnCreate(null); }
                    f.State = Fragment.Created;
                    break;
                case Fragment.Created:
                    if (!f.Detached) CreateView(f);
                    f.State = Fragment.ActivityCreated;
                    break;
                case Fragment.ActivityCreated:
                    f.OnStart();
                    f.State = Fragment.Started;
                    break;
                case Fragment.Started:
                    f.OnResume();
                    f.State = Fragment.Resumed;
                    break;
            }
        }

        private void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.ContainerId != 0 && !(f is DialogFragment d && d.ShowsDialog)) container = FindContainer(f);
            var inflater = LayoutInflater.From(f.Host);
            var view = f.PerformCreateView(inflater, container);
            f.View = view;
            if (view != null)
            {
                if (container != null)
                {
                    if (view.ParentGroup != null) ((ViewGroup)view.ParentGroup).RemoveView(view);
                    container.AddView(view);
                }
                if (f.Hidden) view.Visibility = ViewStates.Gone;
                f.OnViewCreated(view, null);
            }
            // OnViewStateRestored is not called after OnActivityCreated here, as it is on Android.
            f.OnActivityCreated(null);
            f.AfterActivityCreated();
        }

        private ViewGroup FindContainer(Fragment f)
        {
            View found;
            if (ParentFragment != null) found = ParentFragment.View?.FindViewById(f.ContainerId);
            else found = _activity.FindViewById(f.ContainerId);
            if (found is ViewGroup group) return group;
            var name = AppResources.IdName(f.ContainerId) ?? "unknown";
            throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " (" + name + ") for fragment " + f);
        }

        private void StepDown(Fragment f)
        {
            switch (f.State)
            {
                case Fragment.Resumed:
                    f.OnPause();
                    f.State = Fragment.Started;
                    break;
                case Fragment.Started:
                    f.OnStop();
                    f.State = Fragment.ActivityCreated;
                    break;
                case Fragment.ActivityCreated:
                    f.OnDestroyView();
                    if (f.View?.ParentGroup is ViewGroup parent && !(f is DialogFragment d && d.ShowsDialog)) parent.RemoveView(f.View);
                    f.View = null;
                    f.State = Fragment.Created;
                    break;
                case Fragment.Created:
                    // RetainInstance is not read, so OnDestroy runs for every fragment here.
                    // Android skips it for a retained fragment across a configuration change.
                    f.OnDestroy();
                    f.OnDetach();
                    f.EverCreated = false;
                    f.Host = null;
                    f.State = Fragment.Initializing;
                    break;
            }
        }

        // ---- options menu ----

        private IEnumerable<Fragment> MenuFragments => _added.Where(f => !f.Hidden && f.State >= Fragment.ActivityCreated).ToList();

        internal void DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            foreach (var f in MenuFragments)
            {
                if (f.HasOptionsMenu && f.MenuVisible) f.OnCreateOptionsMenu(menu, inflater);
                f.ChildManagerIfAny?.DispatchCreateOptionsMenu(menu, inflater);
            }
        }

        internal void DispatchPrepareOptionsMenu(IMenu menu)
        {
            foreach (var f in MenuFragments)
            {
                if (f.HasOptionsMenu && f.MenuVisible) f.OnPrepareOptionsMenu(menu);
                f.ChildManagerIfAny?.DispatchPrepareOptionsMenu(menu);
            }
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item)
        {
            foreach (var f in MenuFragments)
            {
                if (f.HasOptionsMenu && f.MenuVisible && f.OnOptionsItemSelected(item)) return true;
                if (f.ChildManagerIfAny != null && f.ChildManagerIfAny.DispatchOptionsItemSelected(item)) return true;
            }
            return false;
        }

        /// <summary>Fragments shown as dialogs right now (for the device's screen).</summary>
        internal IEnumerable<Fragment> AllFragments()
        {
            foreach (var f in _active.ToList())
            {
                yield return f;
                if (f.ChildManagerIfAny != null) foreach (var c in f.ChildManagerIfAny.AllFragments()) yield return c;
            }
        }

        internal enum Cmd { Add, Replace, Remove, Hide, Show, Detach, Attach }

        internal sealed class Op
        {
            public Cmd Command;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public readonly List<Fragment> Removed = new List<Fragment>();
        }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentOpen = 4097, TransitFragmentClose = 8194, TransitFragmentFade = 4099;

        public abstract FragmentTransaction Add(Fragment fragment, string tag);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction Hide(Fragment fragment);
        public abstract FragmentTransaction Show(Fragment fragment);
        public abstract FragmentTransaction Detach(Fragment fragment);
        public abstract FragmentTransaction Attach(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit);
        public abstract FragmentTransaction SetTransition(int transit);
        public abstract FragmentTransaction DisallowAddToBackStack();
        public abstract bool IsEmpty { get; }
        public abstract int Commit();
        public abstract int CommitAllowingStateLoss();
        public abstract void CommitNow();
        public abstract void CommitNowAllowingStateLoss();
    }

    internal sealed class BackStackRecord : FragmentTransaction, FragmentManager.IBackStackEntry
    {
        private readonly FragmentManager _manager;
        private bool _committed;

        public BackStackRecord(FragmentManager manager) { _manager = manager; }

        public readonly List<FragmentManager.Op> Ops = new List<FragmentManager.Op>();
        public bool AddToBackStackRequested { get; private set; }
        public string Name { get; private set; }
        public int Id { get; private set; } = -1;

        private FragmentTransaction Op(FragmentManager.Cmd cmd, Fragment f, int container, string tag)
        {
            if (f == null) throw new Java.Lang.IllegalArgumentException("Fragment must not be null");
            Ops.Add(new FragmentManager.Op { Command = cmd, Fragment = f, ContainerId = container, Tag = tag });
            return this;
        }

        public override FragmentTransaction Add(Fragment fragment, string tag) => Op(FragmentManager.Cmd.Add, fragment, 0, tag);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(FragmentManager.Cmd.Add, fragment, containerViewId, null);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(FragmentManager.Cmd.Add, fragment, containerViewId, tag);
        /// <summary>
        /// A zero container id is accepted here. Android throws IllegalArgumentException ("Must use
        /// non-zero containerViewId") for a replace.
        /// </summary>
        public override FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(FragmentManager.Cmd.Replace, fragment, containerViewId, null);
        public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(FragmentManager.Cmd.Replace, fragment, containerViewId, tag);
        public override FragmentTransaction Remove(Fragment fragment) => Op(FragmentManager.Cmd.Remove, fragment, 0, null);
        public override FragmentTransaction Hide(Fragment fragment) => Op(FragmentManager.Cmd.Hide, fragment, 0, null);
        public override FragmentTransaction Show(Fragment fragment) => Op(FragmentManager.Cmd.Show, fragment, 0, null);
        public override FragmentTransaction Detach(Fragment fragment) => Op(FragmentManager.Cmd.Detach, fragment, 0, null);
        public override FragmentTransaction Attach(Fragment fragment) => Op(FragmentManager.Cmd.Attach, fragment, 0, null);
        public override FragmentTransaction AddToBackStack(string name) { AddToBackStackRequested = true; Name = name; return this; }
        /// <summary>
        /// Animations and transitions are dropped: these return the transaction unchanged and
        /// nothing animates, unlike on Android.
        /// </summary>
        public override FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public override FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public override FragmentTransaction SetTransition(int transit) => this;
        /// <summary>
        /// Does nothing here. Android throws IllegalStateException if AddToBackStack was already
        /// called, and makes a later AddToBackStack throw.
        /// </summary>
        public override FragmentTransaction DisallowAddToBackStack() => this;
        public override bool IsEmpty => Ops.Count == 0;

        /// <summary>Schedules the transaction on the main thread, as Android does.</summary>
        public override int Commit()
        {
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
            if (AddToBackStackRequested) Id = _manager.AllocateIndex();
            _manager.Enqueue(() => _manager.Execute(this));
            return Id;
        }

        public override int CommitAllowingStateLoss() => Commit();

        public override void CommitNow()
        {
            if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
            _committed = true;
            // A back-stack request is executed and pushed here with Id -1. Android's CommitNow
            // throws IllegalStateException for a transaction added to the back stack.
            _manager.Execute(this);
        }

        public override void CommitNowAllowingStateLoss() => CommitNow();

        public void BumpNesting(int amount)
        {
            foreach (var op in Ops)
            {
                op.Fragment.BackStackNesting += amount;
                foreach (var f in op.Removed) f.BackStackNesting += amount;
            }
        }
    }
}
