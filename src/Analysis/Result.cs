/*
 * Holds one analysis result, which is either a name with up to three 64-bit values or a list of
 * processes. Each constructor sets only its own fields. Values it leaves out stay -1, and the name
 * and list stay null, so readers can tell an unset value from a real zero.
 */
using System;
using System.Collections.Generic;

namespace PelroDor.Analysis
{
    public class Result
    {
        public Result()
        {
            
        }

        public Result(String Name, Int64 Value)
        {
            _name = Name;
            _value = Value;
        }

		public Result(String Name, Int64 Value, Int64 Value2)
        {
            _name = Name;
            _value = Value;
			_value2 = Value2;
		}
		
	    public Result(String Name, Int64 Value, Int64 Value2, Int64 Value3)
        {
            _name = Name;
            _value = Value;
			_value2 = Value2;
			_value3 =Value3 ;
		}
		
		/// <summary>
		/// Only this constructor sets the process list. The reference is kept as passed, and
		/// ProcessList has no setter, so the list cannot be swapped out later.
		/// </summary>
		public Result(List<ProcessInfo> processList)
		{
			_processList = processList;
		}
		
		private String _name = null;

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private Int64 _value = -1;

        public Int64 Value
        {
            get { return _value; }
            set { _value = value; }
        }
		
		private Int64 _value2 = -1;

        public Int64 Value2
        {
            get { return _value2; }
            set { _value2 = value; }
        }
		
		private Int64 _value3 = -1;

        public Int64 Value3
        {
            get { return _value3; }
            set { _value3 = value; }
        }
		
		private List <ProcessInfo> _processList = null;
		
		public List<ProcessInfo> ProcessList
		{
			get {return _processList;}
		}
    }
}
