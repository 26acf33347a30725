/*
 * Final page of the training wizard. It shows the trained model's name and its default evaluation
 * metric with that metric's value. The metric and value are read once in the constructor. Close
 * raises the base class's close event.
 */
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 学習ウィザードの完了ページのビューモデル
    /// </summary>
    internal class TrainingCompleteViewModel : TrainingWizardPageViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingCompleteViewModel(Training tm) : base(TrainingWizardPhase.Complete)
        {
            Training = tm;
            // The metric type is chosen first because its value is looked up by that type. Neither
            // updates if the Training changes later.
            EvaluationType = tm.GetDefaultEvaluationType();
            EvaluationValue = tm.GetEvaluationValue(EvaluationType);
            CloseCmd = new SimpleCommand(p => CallCloseEvent());
        }

        public Training Training { get; private set; }

        public string ModelName => Training.Name;

        /// <summary>主な評価指標</summary>
        public EvaluationType EvaluationType { get; private set; }

        public double EvaluationValue { get; private set; }
    }
}
