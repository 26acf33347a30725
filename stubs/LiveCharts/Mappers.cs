// Stand-in for LiveCharts 0.9 (not served by NuGet): mappers that say how a value of type T becomes a chart point,
// per SeriesCollection (new SeriesCollection(mapper)) or for the whole application (Charting.For<T>(mapper)).
using System;
using System.Collections.Generic;
using LiveCharts.Configurations;

namespace LiveCharts
{
    /// <summary>
    /// アプリ全体で使う、型ごとの Mapper の登録
    /// </summary>
    public static class Charting
    {
        private static readonly Dictionary<Type, object> configurations = new Dictionary<Type, object>();

        /// <summary>型 T の値を config (Mappers.Xy などで作ったもの) で点にする</summary>
        public static void For<T>(object config)
        {
            configurations[typeof(T)] = config;
        }

        internal static object GetConfiguration(Type type)
        {
            object config;
            return configurations.TryGetValue(type, out config) ? config : null;
        }
    }
}

namespace LiveCharts.Configurations
{
    /// <summary>値を点 (x, y, 重み) に変換するもの</summary>
    internal interface IPointMapper
    {
        bool TryMap(object value, int index, out double x, out double y, out double weight);
    }

    /// <summary>
    /// Mapper の作成
    /// </summary>
    public static class Mappers
    {
        /// <summary>x, y を持つ点の Mapper</summary>
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }

        /// <summary>x, y と重み (散布図の点の大きさ) を持つ点の Mapper</summary>
        public static WeightedMapper<T> Weighted<T>()
        {
            return new WeightedMapper<T>();
        }
    }

    /// <summary>
    /// 型 T の値から x, y を読む Mapper。index は Values の中の位置。
    /// </summary>
    public class CartesianMapper<T> : IPointMapper
    {
        private Func<T, int, double> x = (value, index) => index;
        private Func<T, int, double> y = (value, index) => 0;

        public CartesianMapper<T> X(Func<T, double> predicate)
        {
            x = (value, index) => predicate(value);
            return this;
        }

        public CartesianMapper<T> X(Func<T, int, double> predicate)
        {
            x = predicate;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            y = (value, index) => predicate(value);
            return this;
        }

        public CartesianMapper<T> Y(Func<T, int, double> predicate)
        {
            y = predicate;
            return this;
        }

        bool IPointMapper.TryMap(object value, int index, out double px, out double py, out double weight)
        {
            px = py = 0;
            weight = 1;
            if (!(value is T))
            {
                return false;
            }

            px = x((T)value, index);
            py = y((T)value, index);
            return true;
        }
    }

    /// <summary>
    /// 型 T の値から x, y と重みを読む Mapper
    /// </summary>
    public class WeightedMapper<T> : IPointMapper
    {
        private Func<T, int, double> x = (value, index) => index;
        private Func<T, int, double> y = (value, index) => 0;
        private Func<T, int, double> weight = (value, index) => 1;

        public WeightedMapper<T> X(Func<T, double> predicate)
        {
            x = (value, index) => predicate(value);
            return this;
        }

        public WeightedMapper<T> Y(Func<T, double> predicate)
        {
            y = (value, index) => predicate(value);
            return this;
        }

        public WeightedMapper<T> Weight(Func<T, double> predicate)
        {
            weight = (value, index) => predicate(value);
            return this;
        }

        bool IPointMapper.TryMap(object value, int index, out double px, out double py, out double pw)
        {
            px = py = 0;
            pw = 1;
            if (!(value is T))
            {
                return false;
            }

            px = x((T)value, index);
            py = y((T)value, index);
            pw = weight((T)value, index);
            return true;
        }
    }
}
