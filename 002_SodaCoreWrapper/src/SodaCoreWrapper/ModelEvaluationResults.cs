/*
 * Wraps native sodacore interfaces in managed classes, one class per interface, each built from a
 * raw interface pointer that its constructor passes unchanged to a base wrapper. No class here
 * adds fields, so any state lives in the base wrappers. Every init and term hook has an empty
 * body, and every Dispose override forwards its flag unchanged to the base class. The one method
 * with logic, WrapEvalRet, runs a fixed sequence of factory probes over a generic
 * evaluation-result pointer and returns the first wrapper one of them produces.
 */
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace SodaCoreWrapper {
#region ModelComparationResultWrapper

	public partial class ModelComparationResultWrapper : ModelEvaluationResultWrapper {

		/// <summary>
		/// Only code in this assembly can build this wrapper, from a raw pointer to a native
		/// comparison result; the pointer goes straight to the base constructor, and this class
		/// stores nothing of its own.
		/// </summary>
		internal unsafe ModelComparationResultWrapper(sodacore.ModelComparationResult_i* pIF) :
			base(pIF)
			 {

		} // ModelComparationResultWrapper..ctor


		/// <summary>
		/// Empty hook: it does no setup, so the order in which it is called relative to
		/// construction has no effect.
		/// </summary>
		internal void init()
		{
		} // init

		/// <summary>
		/// Empty teardown hook; the U1 attribute makes fromDestruct a one-byte boolean when this is
		/// reached across interop.
		/// </summary>
		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		/// <summary>
		/// Tries six factory probes in a fixed order and returns the first non-null wrapper, so
		/// when a result would satisfy more than one probe, the earliest wins. For example, a
		/// result accepted by both the lift-graph probe and the graph-plots probe comes back from
		/// the lift-graph one.
		/// </summary>
		private unsafe static ModelEvaluationResultWrapper WrapEvalRet(sodacore.SodaIFPtr<sodacore.ModelEvaluationResult_i>* sp)
		{
			ModelEvaluationResultWrapper first = WrapperFactory.TryWrapWithLiftGraphPlot(sp);
			if (first != null) {
				return (first);
			}


			ModelEvaluationResultWrapper second = WrapperFactory.TryWrapWithGraphPlots(sp);
			if (second != null) {
				return (second);
			}


			// Classification probes run after both plot probes, so moving them earlier could
			// change the wrapper type a plot-capable result receives.
			ModelEvaluationResultWrapper third = WrapperFactory.TryWrapClassify(sp);
			if (third != null) {
				return (third);
			}


			ModelEvaluationResultWrapper fourth = WrapperFactory.TryWrapMultiClassify(sp);
			if (fourth != null) {
				return (fourth);
			}


			ModelEvaluationResultWrapper fifth = WrapperFactory.TryWrapRegression(sp);
			if (fifth != null) {
				return (fifth);
			}


			ModelEvaluationResultWrapper sixth = WrapperFactory.TryWrapTimeRegression(sp);
			if (sixth != null) {
				return (sixth);
			}

			// Reached only when all six probes return null; no exception is raised for an
			// unrecognised result, so callers must check for null.
			return (null);

		} // WrapEvalRet


		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Both branches pass the same value the caller gave, so the base class alone decides
			// what disposing means for the wrapped pointer.
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // ModelComparationResultWrapper

#endregion





#region LearningModelClassifyWrapper

	/// <summary>
	/// Managed wrapper over a native classify learning model; it declares no fields, so its state
	/// is whatever LearningModelWrapper keeps.
	/// </summary>
	public class LearningModelClassifyWrapper : LearningModelWrapper {

		internal unsafe LearningModelClassifyWrapper(sodacore.LearningModelClassify_i* pIF) :
			base(pIF)
			 {

		} // LearningModelClassifyWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Forwards the flag as received; this class owns nothing extra to release.
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // LearningModelClassifyWrapper

#endregion





#region LearningModelRegressionWrapper

	/// <summary>
	/// Managed wrapper over a native regression learning model, adding no fields to
	/// LearningModelWrapper.
	/// </summary>
	public class LearningModelRegressionWrapper : LearningModelWrapper {

		internal unsafe LearningModelRegressionWrapper(sodacore.LearningModelRegression_i* pIF) :
			base(pIF)
			 {

		} // LearningModelRegressionWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // LearningModelRegressionWrapper

#endregion





#region LearningModelTimeRegressionWrapper

	/// <summary>
	/// Managed wrapper over a native time-regression learning model, adding no fields to
	/// LearningModelWrapper.
	/// </summary>
	public class LearningModelTimeRegressionWrapper : LearningModelWrapper {

		internal unsafe LearningModelTimeRegressionWrapper(sodacore.LearningModelTimeRegression_i* pIF) :
			base(pIF)
			 {

		} // LearningModelTimeRegressionWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // LearningModelTimeRegressionWrapper

#endregion





#region ModelEvaluationResultRegressionWrapper

	public partial class ModelEvaluationResultRegressionWrapper : ModelEvaluationResultWrapper {

		/// <summary>
		/// Takes a regression evaluation-result pointer and hands it to
		/// ModelEvaluationResultWrapper, the same base that WrapEvalRet returns.
		/// </summary>
		internal unsafe ModelEvaluationResultRegressionWrapper(sodacore.ModelEvaluationResultRegression_i* pIF) :
			base(pIF)
			 {

		} // ModelEvaluationResultRegressionWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // ModelEvaluationResultRegressionWrapper

#endregion





#region ModelEvaluationResultTimeRegressionWrapper

	public partial class ModelEvaluationResultTimeRegressionWrapper : ModelEvaluationResultWrapper {

		/// <summary>
		/// Takes a time-regression evaluation-result pointer; it shares
		/// ModelEvaluationResultWrapper as its base with the other result wrappers, so it can be
		/// handled through that type.
		/// </summary>
		internal unsafe ModelEvaluationResultTimeRegressionWrapper(sodacore.ModelEvaluationResultTimeRegression_i* pIF) :
			base(pIF)
			 {

		} // ModelEvaluationResultTimeRegressionWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // ModelEvaluationResultTimeRegressionWrapper

#endregion





#region ModelEvaluationResultWithGraphPlotsWrapper

	public partial class ModelEvaluationResultWithGraphPlotsWrapper : ModelEvaluationResultWrapper {

		/// <summary>
		/// Takes a graph-plots evaluation-result pointer and passes it unchanged to the shared
		/// result base.
		/// </summary>
		internal unsafe ModelEvaluationResultWithGraphPlotsWrapper(sodacore.ModelEvaluationResultWithGraphPlots_i* pIF) :
			base(pIF)
			 {

		} // ModelEvaluationResultWithGraphPlotsWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // ModelEvaluationResultWithGraphPlotsWrapper

#endregion





#region ModelEvaluationResultMultiClassifyWrapper

	public partial class ModelEvaluationResultMultiClassifyWrapper : ModelEvaluationResultWrapper {

		/// <summary>
		/// Takes a multi-class evaluation-result pointer and passes it unchanged to the shared
		/// result base.
		/// </summary>
		internal unsafe ModelEvaluationResultMultiClassifyWrapper(sodacore.ModelEvaluationResultMultiClassify_i* pIF) :
			base(pIF)
			 {

		} // ModelEvaluationResultMultiClassifyWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // ModelEvaluationResultMultiClassifyWrapper

#endregion





#region AsyncGetColumnListTaskWrapper

	/// <summary>
	/// Wraps a native asynchronous column-list task; it declares no fields, so any task state is
	/// kept by AsyncApiTaskWrapper.
	/// </summary>
	public class AsyncGetColumnListTaskWrapper : AsyncApiTaskWrapper {

		internal unsafe AsyncGetColumnListTaskWrapper(sodacore.AsyncGetColumnListTask_i* pIF) :
			base(pIF)
			 {

		} // AsyncGetColumnListTaskWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // AsyncGetColumnListTaskWrapper

#endregion





#region AsyncTLForecastSeriesColumnInfoTaskWrapper

	/// <summary>
	/// Wraps a native asynchronous forecast-series column-info task, with AsyncApiTaskWrapper as
	/// its only source of state.
	/// </summary>
	public class AsyncTLForecastSeriesColumnInfoTaskWrapper : AsyncApiTaskWrapper {

		internal unsafe AsyncTLForecastSeriesColumnInfoTaskWrapper(sodacore.AsyncTLForecastSeriesColumnInfoTask_i* pIF) :
			base(pIF)
			 {

		} // AsyncTLForecastSeriesColumnInfoTaskWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Forwards the flag as received, leaving release of the task pointer to the base
			// class.
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // AsyncTLForecastSeriesColumnInfoTaskWrapper

#endregion





#region PathStringListWrapper

	public partial class PathStringListWrapper : PathStringImmutableListWrapper {

		/// <summary>
		/// Takes a path-string list pointer and passes it to PathStringImmutableListWrapper, so
		/// this wrapper can be used wherever the immutable list wrapper is expected.
		/// </summary>
		internal unsafe PathStringListWrapper(sodacore.PathStringList_i* pIF) :
			base(pIF)
			 {

		} // PathStringListWrapper..ctor


		internal void init()
		{
		} // init

		internal void term([MarshalAs(UnmanagedType.U1)]bool fromDestruct)
		{
		} // term

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Forwards the flag as received; with no fields of its own, this class leaves all
			// cleanup to the immutable list base.
			if (disposing) {
				base.Dispose(true);
			} else {
				base.Dispose(false);
			}
		} // Dispose
	} // PathStringListWrapper

#endregion

} // Namespace SodaCoreWrapper
