/*
 * Exposes a static Instance property that returns the object stored in
 * NestedG2U_EnemySpawnPattern.instance.
 */
using System.CodeDom.Compiler;
using UnityEngine;

// ReSharper disable All

namespace Google2u
{
    public sealed partial class G2U_EnemySpawnPattern : IGoogle2uDB
    {
        public static G2U_EnemySpawnPattern Instance
        {
            get { return NestedG2U_EnemySpawnPattern.instance; }
        }
    }
}
