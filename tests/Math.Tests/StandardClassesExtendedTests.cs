/*
 * Checks the GameObject and list extensions. AddChild and AddChildByComponent clone a prefab under
 * a parent, RemoveAllChild and Remove detach and destroy children, and Shuffle and GetRandomItem
 * reorder a list and pick from it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class StandardClassesExtendedTests : EngineTest
    {
        [Fact]
        public void AddChildParentsACloneWithResetTransformAndTheParentsLayer()
        {
            var parent = new GameObject("parent") { layer = 5 };
            var prefab = EngineHost.CreatePrefab("item");
            // The prefab has a non-default position and scale, which shows that the clone's
            // transform is reset rather than copied.
            prefab.transform.localPosition = new Vector3(3, 4);
            prefab.transform.localScale = new Vector3(2, 2, 2);

            var child = parent.AddChild(prefab);

            Assert.Same(parent.transform, child.transform.parent);
            Assert.Equal("item(Clone)", child.name);
            Assert.Equal(0, child.transform.localPosition.x);
            Assert.Equal(1, child.transform.localScale.x);
            Assert.Equal(5, child.layer);
            // The prefab is cloned, not moved, so it keeps no parent.
            Assert.Null(prefab.transform.parent);
        }

        [Fact]
        public void AddChildByComponentReturnsTheClonesComponent()
        {
            var parent = new GameObject("parent");
            var prefab = EngineHost.CreatePrefab("collider");
            var box = prefab.AddComponent<BoxCollider>();

            var copy = parent.AddChildByComponent(box);

            // The component returned belongs to the clone under the parent, not to the prefab.
            Assert.NotSame(box, copy);
            Assert.Same(parent.transform, copy.transform.parent);
        }

        [Fact]
        public void RemoveAllChildDetachesAtOnceAndDestroysAtTheEndOfTheFrame()
        {
            var parent = new GameObject("parent");
            var first = new GameObject("a");
            var second = new GameObject("b");
            first.transform.parent = parent.transform;
            second.transform.parent = parent.transform;

            parent.RemoveAllChild();

            // Children are detached at once, so the count is 0 before they are destroyed; Unity's
            // equality reports them as non-null until the frame ends.
            Assert.Equal(0, parent.transform.childCount);
            Assert.True(first != null);
            EngineHost.Frame();
            Assert.True(first == null && second == null);
        }

        [Fact]
        public void RemoveDestroysOnlyADirectChild()
        {
            var root = new GameObject("root");
            var child = new GameObject("child");
            var grandChild = new GameObject("grandChild");
            child.transform.parent = root.transform;
            grandChild.transform.parent = child.transform;

            // Removing the grandchild through the root leaves it in place, even after a frame.
            root.Remove(grandChild);
            EngineHost.Frame();
            Assert.True(grandChild != null);

            root.Remove(child);
            EngineHost.Frame();
            Assert.True(child == null);
        }

        [Fact]
        public void ShuffleKeepsTheItemsAndGetRandomItemPicksOne()
        {
            var items = Enumerable.Range(0, 20).ToList();
            items.Shuffle();
            // Sorting gives back 0 to 19, so Shuffle only reorders: nothing is lost or duplicated.
            Assert.Equal(Enumerable.Range(0, 20), items.OrderBy(i => i));

            var picked = new HashSet<string>();
            // With even picks, the chance that 50 draws miss one of two items is 2 in 2 to the
            // 50th power, so both show up.
            for (int i = 0; i < 50; i++) picked.Add(new List<string> { "a", "b" }.GetRandomItem());
            Assert.Equal(new[] { "a", "b" }, picked.OrderBy(p => p));
        }
    }
}
