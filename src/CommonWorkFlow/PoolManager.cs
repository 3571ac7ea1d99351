/*
 * Recycles product objects of three sizes, and the split effect, instead of destroying them.
 * DequeueProductForPool takes an idle object of that size from its queue, or instantiates the
 * prefab from Resources under a shared root; it then positions the object through initRig and
 * records it in that size's in-world list. EnQueueProductToPool hides the object, drops it from
 * the list and queues it again. An object must be returned under the same type it was taken with,
 * since the type alone picks both the queue and the list. Effects follow the same take-and-return
 * cycle without an in-world list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 对象池
    /// The pool of cars (Big), pieces (Normal) and scraps (Smaller), and of the split effect.
    /// A car taken from the pool is listed in CurrentBallsInWorld0/1/2 until it goes back.
    /// </summary>
    public class PoolManager
    {
        private const string BigProductPath = "Prefabs/Products/BigProduct";
        private const string NormalProductPath = "Prefabs/Products/NormalProject";
        private const string SmallerProductPath = "Prefabs/Products/SmallerProduct";
        private const string DivisionEffectPath = "Prefabs/Effect/DivisionEffect";
        /// <summary>
        /// Given to each newly created effect; reused effects keep the value they already had.
        /// </summary>
        private const int DivisionEffectType = 0;

        private static PoolManager _instance;

        /// <summary>
        /// 单例
        /// </summary>
        public static PoolManager _ins
        {
            get
            {
                // Created on first use and kept for the life of the process.
                if (_instance == null) _instance = new PoolManager();
                return _instance;
            }
        }

        /// <summary>
        /// 场景中的大车（Big）
        /// </summary>
        public List<ProductsBall> CurrentBallsInWorld0 = new List<ProductsBall>();

        /// <summary>
        /// 场景中的碎块（Normal）
        /// </summary>
        public List<ProductsBall> CurrentBallsInWorld1 = new List<ProductsBall>();

        /// <summary>
        /// 场景中的碎片（Smaller）
        /// </summary>
        public List<ProductsBall> CurrentBallsInWorld2 = new List<ProductsBall>();

        /// <summary>
        /// One idle queue per size, indexed as TypeIndex maps: 0 Big, 1 Normal, 2 Smaller.
        /// </summary>
        private readonly Queue<ProductsBall>[] _mBallPools = { new Queue<ProductsBall>(), new Queue<ProductsBall>(), new Queue<ProductsBall>() };
        private readonly Queue<DivisionEffect> _mEffectPool = new Queue<DivisionEffect>();
        private Transform _mPoolRoot;

        private PoolManager()
        {
        }

        /// <summary>
        /// 取出一个产品：池中有同类的就复用，否则从预制体创建；initRig(position) 后加入场景列表；
        /// fromDivision 时在该处播放切分特效
        /// </summary>
        public ProductsBall DequeueProductForPool(ProductsBallType type, Vector3 position, bool fromDivision = false)
        {
            int index = TypeIndex(type);
            ProductsBall ball = null;
            Queue<ProductsBall> pool = _mBallPools[index];
            // Entries whose objects were destroyed compare equal to null under Unity's equality
            // and are skipped. If the queue runs out, a new object is made.
            while (pool.Count > 0 && ball == null)
            {
                ball = pool.Dequeue();
            }

            if (ball == null)
            {
                GameObject go = Object.Instantiate(LoadPrefab(PrefabPath(type)), PoolRoot);
                ball = go.GetComponent<ProductsBall>();
            }
            else
            {
                ball.gameObject.SetActive(true);
            }

            // Runs for both new and reused objects, so each starts at the given position.
            ball.initRig(position);
            List<ProductsBall> inWorld = BallsInWorld(index);
            // The Contains check keeps a single entry per object.
            if (!inWorld.Contains(ball)) inWorld.Add(ball);

            if (fromDivision) PlayDivisionEffect(position);
            return ball;
        }

        /// <summary>
        /// 回收一个产品：隐藏，移出场景列表，放回池中
        /// </summary>
        public void EnQueueProductToPool(ProductsBallType type, ProductsBall ball)
        {
            if (ball == null) return;
            int index = TypeIndex(type);
            ball.gameObject.SetActive(false);
            // Remove does nothing if the object was not listed.
            BallsInWorld(index).Remove(ball);
            // Returning the same object twice still leaves one queue entry, so one object is not
            // handed out twice.
            if (!_mBallPools[index].Contains(ball)) _mBallPools[index].Enqueue(ball);
        }

        /// <summary>
        /// 回收一个特效：移出视野，隐藏，放回池中
        /// </summary>
        public void EnqueueEffectInPool(int type, DivisionEffect effect)
        {
            if (effect == null) return;
            effect.ReinitRig();
            effect.gameObject.SetActive(false);
            if (!_mEffectPool.Contains(effect)) _mEffectPool.Enqueue(effect);
        }

        private void PlayDivisionEffect(Vector3 position)
        {
            DivisionEffect effect = null;
            while (_mEffectPool.Count > 0 && effect == null)
            {
                effect = _mEffectPool.Dequeue();
            }

            if (effect == null)
            {
                GameObject go = Object.Instantiate(LoadPrefab(DivisionEffectPath), PoolRoot);
                effect = go.GetComponent<DivisionEffect>();
                effect._type = DivisionEffectType;
            }
            else
            {
                effect.gameObject.SetActive(true);
            }
            effect.initRig(position);
        }

        /// <summary>
        /// 0 Big（Bingger），1 Normal，2 Smaller
        /// </summary>
        private static int TypeIndex(ProductsBallType type)
        {
            if (type == ProductsBallType.Normal) return 1;
            if (type == ProductsBallType.Smaller) return 2;
            // Any type other than Normal or Smaller, including Big, maps to 0.
            return 0;
        }

        private List<ProductsBall> BallsInWorld(int index)
        {
            if (index == 1) return CurrentBallsInWorld1;
            if (index == 2) return CurrentBallsInWorld2;
            return CurrentBallsInWorld0;
        }

        private static string PrefabPath(ProductsBallType type)
        {
            int index = TypeIndex(type);
            if (index == 1) return NormalProductPath;
            if (index == 2) return SmallerProductPath;
            return BigProductPath;
        }

        private GameObject LoadPrefab(string path)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null) Debug.LogError("PoolManager: no prefab at " + path);
            return prefab;
        }

        /// <summary>
        /// 池中对象的父节点（场景根节点 "PoolManager"）
        /// </summary>
        private Transform PoolRoot
        {
            get
            {
                // Recreated if the root object has been destroyed, since the Unity null check then
                // fails.
                if (_mPoolRoot == null) _mPoolRoot = new GameObject("PoolManager").transform;
                return _mPoolRoot;
            }
        }
    }
}
