/*
 * Keeps the project's list of formula types, loaded from the project and always holding at least
 * one entry. An empty load gets a single "Default Type" before SetRealIDs runs, so that pass
 * covers the fallback entry too.
 */
using System;
using UnityEngine;

namespace Makinom
{
    public class FormulaTypesSettings : BaseListSettings<FormulaType>
    {
        public FormulaTypesSettings( ProjectAsset project )
        {
            base.LoadProject( project );
            if( data.Length == 0 ) {
                data = new FormulaType[1]{ new FormulaType( "Default Type" ) };
            }
            SetRealIDs( data );
        }
        
        public override FormulaType CreateNew( string name )
        {
            return new FormulaType( name );
        }
        
        override public string Filename
        {
            get {
                return "formulaTypes";
            }
        }
        
        override public object Type
        {
            get {
                return DataType.FormulaTypes;
            }
        }
    }
}
