/*
 * Holds one unit task record and its related child records as plain get/set properties, with no
 * validation or loading of its own, so the code that fills it decides which parts are present.
 */
namespace PrilaRo.Mes.WebServer.Services.UnitTask
{
    using PrilaRo.Mes.CustomDataModel;
    using System.Collections.Generic;

    public class UnitTask
    {
        /// <summary>
        /// Every field stays null until its property is assigned, because no constructor or
        /// initializer sets them, so readers must null-check each part.
        /// </summary>
        private USER_UNIT_TASK task;
        private List<USER_UNIT_TASK_PAR> taskPars;
        private List<USER_UNIT_TASK_FILE> taskFiles;
        private USER_UNIT_TASK_RESULT result;
        private List<USER_UNIT_TASK_RST_PAR> resultPars;
        private List<USER_UNIT_TASK_RST_FILE> resultFiles;
        private List<USER_UT_OP_RECORD> opRecords;

        public USER_UNIT_TASK Task
        {
            get => 
                this.task;
            set => 
                this.task = value;
        }

        /// <summary>
        /// The setter stores the list reference it is given, so later changes the caller makes
        /// through that same list also show here.
        /// </summary>
        public List<USER_UNIT_TASK_PAR> TaskPars
        {
            get => 
                this.taskPars;
            set => 
                this.taskPars = value;
        }

        public List<USER_UNIT_TASK_FILE> TaskFiles
        {
            get => 
                this.taskFiles;
            set => 
                this.taskFiles = value;
        }

        /// <summary>
        /// Result and its lists are set independently of Task, and nothing here checks that they
        /// belong to the same task.
        /// </summary>
        public USER_UNIT_TASK_RESULT Result
        {
            get => 
                this.result;
            set => 
                this.result = value;
        }

        public List<USER_UNIT_TASK_RST_PAR> ResultPars
        {
            get => 
                this.resultPars;
            set => 
                this.resultPars = value;
        }

        public List<USER_UNIT_TASK_RST_FILE> ResultFiles
        {
            get => 
                this.resultFiles;
            set => 
                this.resultFiles = value;
        }

        /// <summary>
        /// Records keep whatever order the assigning code gives them, since no sorting happens
        /// here.
        /// </summary>
        public List<USER_UT_OP_RECORD> OpRecords
        {
            get => 
                this.opRecords;
            set => 
                this.opRecords = value;
        }
    }
}
