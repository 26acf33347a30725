/*
 * Wraps read-only native evaluation results: point series, nested point lists, real lists, maps,
 * matrices, 3D lists and binary-classification metrics. Each class holds a native interface
 * pointer through SodaIFWrapper and forwards calls to it via IF<T>(). Accessors that return
 * another result (a confusion matrix, a list element, a point series) build a new wrapper around
 * the returned pointer on each call, so repeated calls give distinct wrapper objects. Indexes pass
 * straight to the native side with no range check here.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>点 (x, y) の並びです。</summary>
    public class PlotsWrapper : SodaIFWrapper
    {
        internal unsafe PlotsWrapper(sodacore.Plots_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Size and index are ulong here, unlike the int used by the other lists in this file.
        /// </summary>
        public unsafe ulong GetSize()
        {
            return IF<sodacore.Plots_i>()->GetSize();
        }

        public unsafe void GetAt(ulong index, out double x, out double y)
        {
            // Both coordinates come back through out parameters, so one native call yields a whole
            // point.
            IF<sodacore.Plots_i>()->GetAt(index, out x, out y);
        }
    }

    /// <summary>点の並びの 2 次元のリスト (系列 × 予測時点など) です。</summary>
    public class PlotsListsWrapper : SodaIFWrapper
    {
        internal unsafe PlotsListsWrapper(sodacore.PlotsLists_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetListSizeOf(int index)
        {
            return IF<sodacore.PlotsLists_i>()->GetListSizeOf(index);
        }

        /// <summary>
        /// Reads the outer count once with GetSize, then each row's length with GetListSizeOf(i),
        /// and wraps every GetAt(i, j) pointer in a new PlotsWrapper. A row of length 0 still adds
        /// an empty inner list, so outer indexes stay aligned: with 2 rows of sizes 3 and 0 the
        /// result is [[p00, p01, p02], []], and with 0 rows it is an empty list.
        /// </summary>
        public unsafe List<List<PlotsWrapper>> ToListList()
        {
            var p = IF<sodacore.PlotsLists_i>();
            var rc = new List<List<PlotsWrapper>>();
            int n = p->GetSize();
            for (int i = 0; i < n; i++)
            {
                var row = new List<PlotsWrapper>();
                int m = p->GetListSizeOf(i);
                for (int j = 0; j < m; j++)
                {
                    row.Add(new PlotsWrapper(p->GetAt(i, j)));
                }
                rc.Add(row);
            }
            return rc;
        }
    }

    /// <summary>実数のリスト (読み取り専用) です。</summary>
    public class DoubleImmutableListWrapper : SodaIFWrapper
    {
        internal unsafe DoubleImmutableListWrapper(sodacore.DoubleImmutableList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.DoubleImmutableList_i>()->GetSize();
        }

        public unsafe double GetAt(int index)
        {
            return IF<sodacore.DoubleImmutableList_i>()->GetAt(index);
        }
    }

    /// <summary>ラベルごとの確率・割合です。</summary>
    public class ProbabilitiesMapWrapper : SodaIFWrapper
    {
        /// <summary>
        /// Only subclasses can construct it. The pointer is untyped here, but GetValue always reads
        /// it as DoubleImmutableMap_i, so a subclass must pass a pointer of that interface, as
        /// DoubleImmutableMapWrapper does.
        /// </summary>
        private protected unsafe ProbabilitiesMapWrapper(void* pIF)
            : base(pIF)
        {
        }

        /// <summary>キーの値。なければ 0。</summary>
        public unsafe double GetValue(CoreStringWrapper key)
        {
            // A null key passes a null string to the native lookup through the null-conditional
            // call.
            return IF<sodacore.DoubleImmutableMap_i>()->GetValue(key?.GetStr());
        }
    }

    /// <summary>文字列から実数への対応 (読み取り専用) です。</summary>
    public class DoubleImmutableMapWrapper : ProbabilitiesMapWrapper
    {
        /// <summary>
        /// Adds only a constructor typed to DoubleImmutableMap_i; all lookups come from the base
        /// class.
        /// </summary>
        internal unsafe DoubleImmutableMapWrapper(sodacore.DoubleImmutableMap_i* pIF)
            : base(pIF)
        {
        }
    }

    /// <summary>実数の行列 (読み取り専用) です。</summary>
    public class DoubleImmutableMatrixWrapper : SodaIFWrapper
    {
        internal unsafe DoubleImmutableMatrixWrapper(sodacore.DoubleImmutableMatrix_i* pIF)
            : base(pIF)
        {
        }

        public unsafe void GetDims(out int rows, out int cols)
        {
            // Both dimensions come back through out parameters in one native call.
            IF<sodacore.DoubleImmutableMatrix_i>()->GetDims(out rows, out cols);
        }

        public unsafe double GetAt(int row, int col)
        {
            return IF<sodacore.DoubleImmutableMatrix_i>()->GetAt(row, col);
        }

        public unsafe List<List<double>> Get2DList()
        {
            // Returns the native call's result directly, with no conversion in this wrapper.
            return IF<sodacore.DoubleImmutableMatrix_i>()->Get2DList();
        }
    }

    /// <summary>実数の 3 次元のリスト (読み取り専用) です。</summary>
    public class DoubleImmutable3DListWrapper : SodaIFWrapper
    {
        internal unsafe DoubleImmutable3DListWrapper(sodacore.DoubleImmutable3DList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe double GetAt(int i, int j, int k)
        {
            return IF<sodacore.DoubleImmutable3DList_i>()->GetAt(i, j, k);
        }
    }

    /// <summary>しきい値 1 つでの 2 値分類の指標です。</summary>
    public class EvalMetricsInfoWrapper : SodaIFWrapper
    {
        internal unsafe EvalMetricsInfoWrapper(sodacore.EvalMetricsInfo_i* pIF)
            : base(pIF)
        {
        }

        public unsafe double GetThres()
        {
            return IF<sodacore.EvalMetricsInfo_i>()->GetThres();
        }

        public unsafe double GetAccuracy()
        {
            return IF<sodacore.EvalMetricsInfo_i>()->GetAccuracy();
        }

        public unsafe double GetPrecision()
        {
            return IF<sodacore.EvalMetricsInfo_i>()->GetPrecision();
        }

        public unsafe double GetRecall()
        {
            return IF<sodacore.EvalMetricsInfo_i>()->GetRecall();
        }

        public unsafe double GetFMeasure()
        {
            return IF<sodacore.EvalMetricsInfo_i>()->GetFMeasure();
        }

        /// <summary>混同行列 ([実際][予測], 陽性が先頭)。</summary>
        public unsafe DoubleImmutableMatrixWrapper GetConfusionMatrix()
        {
            // Each call wraps the native matrix in a new DoubleImmutableMatrixWrapper.
            return new DoubleImmutableMatrixWrapper(IF<sodacore.EvalMetricsInfo_i>()->GetConfusionMatrix());
        }
    }

    /// <summary>しきい値ごとの 2 値分類の指標のリストです。</summary>
    public class EvalMetricsInfoListWrapper : SodaIFWrapper
    {
        internal unsafe EvalMetricsInfoListWrapper(sodacore.EvalMetricsInfoList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.EvalMetricsInfoList_i>()->GetSize();
        }

        public unsafe EvalMetricsInfoWrapper GetAt(int index)
        {
            // Each call wraps the element pointer in a new EvalMetricsInfoWrapper.
            return new EvalMetricsInfoWrapper(IF<sodacore.EvalMetricsInfoList_i>()->GetAt(index));
        }
    }
}
