/*
 * Derives the fixed file and folder locations inside one trained model's directory from a Training
 * object. Each path is recomputed on every access from TrainingPath, so it follows later changes
 * to that object. A null training object or path makes the base path empty, and the plain
 * Path.Combine properties then return bare relative names such as Works.
 */
using System.IO;
using SodaGui.Models;
using SodaGui.Properties;

namespace SodaGui.Utility {
    internal class ModelDirectoryPathExtractor {
        public SodaGui.Models.Training TrainingObj { get; }
        public string ModelDirectoryPath { get => TrainingObj?.TrainingPath ?? string.Empty; }
        public string WorksDirectoryPath { get => Path.Combine(ModelDirectoryPath, "Works"); }
        public string LearningModelPath { get => Path.Combine(ModelDirectoryPath, "LearningModel.dat"); }
        /// <summary>
        /// Model-update models use the Compare-prefixed result file instead; for example, directory
        /// M gives Path.Combine(M, "CompareEvaluationResult.dat") rather than EvaluationResult.dat.
        /// The same rule picks the analysis result file below.
        /// </summary>
        public string EvaluationResultPath { 
            get {
                string tmPath = ModelDirectoryPath;
                if (TrainingObj.IsModelUpdateModel) {
                    return Path.Combine(tmPath, "CompareEvaluationResult.dat");
                } else {
                    return Path.Combine(tmPath, "EvaluationResult.dat");
                }
            }
        }
        public string AnalysisResultPath { 
            get {
                string tmPath = ModelDirectoryPath;
                if (TrainingObj.IsModelUpdateModel) {
                    return Path.Combine(tmPath, "CompareAnalysisResult.dat");
                } else {
                    return Path.Combine(tmPath, "AnalysisResult.dat");
                }
            }
        }
        /// <summary>
        /// Checks the disk on each read. It returns the .tsv file if present and otherwise the .csv
        /// path, whether or not that file exists.
        /// </summary>
        public string TrainDataPath {
            get => DataPathMaker.MakeDataPath(ModelDirectoryPath, "TrainingData");
        }
        public string EvaluationDataPath {
            get => DataPathMaker.MakeDataPath(ModelDirectoryPath, "EvalutionData");
        }
        public string EvalDataPredictionResultPath { get => Path.Combine(ModelDirectoryPath, "EvaluatePredictionOutput.csv"); }
        public string AdviceJsonPath { get => Path.Combine(ModelDirectoryPath, Resources.IDS_AccuracyAdvice_OutputJsonFileName); }
        public string ColumnInfoFilePath { get => Path.Combine(ModelDirectoryPath, "ColumnInfo.csv"); }

        public ModelDirectoryPathExtractor(Training tm) {
            TrainingObj = tm;
        }
    }
}
