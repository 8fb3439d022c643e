/*
 * Tests the BrivoLin view-model helpers. VMState snapshots the properties marked
 * RestorableProperty, follows a nested view model, restores the values later, and also keeps a
 * string key-value bag. The list and tree view models filter, select and pass check marks up and
 * down. RelayCommand wraps an action and an optional predicate. Small VMBase subclasses declared
 * here supply the properties under test.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoLin.Utils;
using BrivoLin.ViewModels;
using BrivoLin.ViewModels.Utils;
using Xunit;

namespace Security.Tests
{
    public class BrivoLinTests
    {
        private class ChildVM : VMBase
        {
            /// <summary>
            /// This is the nested view model whose Count the parent's state restores.
            /// </summary>
            [RestorableProperty] public int Count { get; set; }
        }

        private class SampleVM : VMBase
        {
            [RestorableProperty] public string Name { get; set; }
            [RestorableProperty] public List<int> Unclonable { get; set; }
            /// <summary>
            /// The true argument marks Child as nested: its own restorable properties are captured,
            /// and on restore the existing object is kept and its values are written back.
            /// </summary>
            [RestorableProperty(true)] public ChildVM Child { get; set; } = new ChildVM();
            public string NotRestorable { get; set; }
            /// <summary>
            /// Note keeps its value in VMBase's value store, reached through the property
            /// expression rather than a backing field.
            /// </summary>
            public string Note { get => PropertyValue(() => Note); set => SetPropertyValue(() => Note, value); }
        }

        [Fact]
        public void VMStateRestoresMarkedPropertiesIncludingNested()
        {
            var vm = new SampleVM { Name = "x", NotRestorable = "a", Unclonable = new List<int>() };
            vm.Child.Count = 5;
            // The snapshot is taken here: Name "x" and Child.Count 5.
            var state = new VMState(vm);

            vm.Name = "changed"; vm.Child.Count = 9; vm.NotRestorable = "b";
            var child = vm.Child;

            // The unclonable list is not stored, so the state is applied only partly.
            Assert.False(state.ApplyTo(vm));
            Assert.Equal("x", vm.Name);
            // The same ChildVM object remains, and its Count goes back from 9 to 5.
            Assert.Same(child, vm.Child);
            Assert.Equal(5, vm.Child.Count);
            // NotRestorable carries no attribute, so its later value "b" stays.
            Assert.Equal("b", vm.NotRestorable);
            Assert.True(state.TryGetPropertyValue("Name", out string name) && name == "x");
            // The lookup is typed: Name was stored as a string, so asking for an int fails.
            Assert.False(state.TryGetPropertyValue("Name", out int _));
        }

        [Fact]
        public void VMStateNestedPropertyMustBeAViewModel()
        {
            // RestorableProperty(true) on a type that is not a VMBase makes the VMState
            // constructor throw.
            Assert.Throws<System.InvalidOperationException>(() => new VMState(new PlainNestedVM()));
        }

        private class PlainNestedVM : VMBase
        {
            [RestorableProperty(true)] public List<int> Child { get; set; } = new List<int>();
        }

        [Fact]
        public void VMStateKeyValueBagOverwritesAndRejectsNulls()
        {
            var state = new VMState(new SampleVM());
            state.AddValue("k", "1");
            state.AddValue("k", "2");
            // A second AddValue with the same key replaces the first value instead of adding an
            // entry, as the single entry below shows.
            Assert.Equal("2", state.GetValue("k"));
            // An unknown key gives an empty string rather than null or an exception.
            Assert.Equal(string.Empty, state.GetValue("missing"));
            Assert.Single(state.GetEntries());
            Assert.Throws<System.ArgumentNullException>(() => state.AddValue("k", null));
        }

        [Fact]
        public void ValidatingAPropertyNeverSetGivesNoError()
        {
            // Note is kept in the view model's value store, which its getter fills on first read.
            Assert.Equal(string.Empty, ((System.ComponentModel.IDataErrorInfo)new SampleVM())["Note"]);
        }

        [Fact]
        public void SimpleListFiltersAndSelects()
        {
            var list = new SimpleListVM(new List<string> { "Alpha", "beta", "Gamma", "delta" });
            int selected = 0;
            list.ItemSelected += (s, e) => selected++;

            list.FilterCondition = "A";
            // Filtering ignores case: "A" matches all four items, since each contains an a.
            Assert.Equal(new[] { "Alpha", "beta", "Gamma", "delta" }, list.VisibleItems.Select(i => i.Text1));
            list.FilterCondition = "ta";
            // Items that don't match are hidden: "ta" leaves only beta and delta.
            Assert.Equal(new[] { "beta", "delta" }, list.VisibleItems.Select(i => i.Text1));

            // With false as the second argument, "bet" finds "beta". With the default argument it
            // finds nothing.
            Assert.Equal("beta", list.ItemByText1("bet", false).Text1);
            Assert.Null(list.ItemByText1("bet"));

            list.SelectedItem = list.Items[2];
            Assert.True(list.Items[2].IsSelected);
            list.SelectedItem = null;
            // Selecting an item raised ItemSelected once. Setting the selection to null did not
            // raise it, so the count stays 1.
            Assert.Equal(1, selected);
        }

        [Fact]
        public void TreeFilterKeepsAncestorsOfMatchesAndChecksPropagate()
        {
            var tree = new TreeVM();
            var root = new TreeItemVM(tree, null, "Root");
            var a = new TreeItemVM(tree, root, "Fan");
            var b = new TreeItemVM(tree, root, "Coil");
            var leaf = new TreeItemVM(tree, a, "Motor");
            root.Nodes.Add(a); root.Nodes.Add(b); a.Nodes.Add(leaf);
            tree.Items.Add(root);

            // "mot" matches only Motor, so the count is 1. Its parent and the root stay visible as
            // ancestors, while Coil is hidden.
            Assert.Equal(1, root.ApplyFilter("mot"));
            Assert.True(root.IsVisible && a.IsVisible && leaf.IsVisible);
            Assert.False(b.IsVisible);

            leaf.IsChecked = true;
            // Checking the leaf checks each ancestor but not the sibling branch.
            Assert.True(a.IsChecked && root.IsChecked);
            Assert.False(b.IsChecked);
            root.IsChecked = false;
            // Unchecking the root unchecks everything beneath it.
            Assert.False(a.IsChecked || leaf.IsChecked);
            tree.CheckAllCmd.Execute(null);
            Assert.True(b.IsChecked && leaf.IsChecked);

            TreeItemVM reported = null;
            tree.ItemSelected += (s, e) => reported = e.Item;
            leaf.IsSelected = true;
            Assert.Same(leaf, tree.SelectedItem);
            Assert.Same(leaf, reported);
            // SelectedChild(true) searches below the root and finds the leaf; SelectedChild(false)
            // returns null.
            Assert.Same(leaf, root.SelectedChild(true));
            Assert.Null(root.SelectedChild(false));
        }

        [Fact]
        public void RelayCommandExecutesAndAsksItsPredicate()
        {
            object got = null;
            var cmd = new RelayCommand(p => got = p, p => (int)p > 1);
            Assert.False(cmd.CanExecute(1));
            Assert.True(cmd.CanExecute(2));
            cmd.Execute(7);
            Assert.Equal(7, got);
            Assert.True(new RelayCommand(p => { }).CanExecute(null));
            // The action is required, but the predicate is optional: without one, CanExecute is
            // true.
            Assert.Throws<System.ArgumentNullException>(() => new RelayCommand(null));
        }
    }
}
