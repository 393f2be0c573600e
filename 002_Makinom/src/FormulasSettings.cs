/*
 * Keeps the project's list of formulas, each carrying a typeID that points into the formula types
 * list. Construction loads the list, adds a "Default Formula" when nothing was loaded, and then
 * calls SetRealIDs on the result. When the popupTypedFormula editor setting is on, GetTypedNames
 * builds labels that put each formula's type name in front of its own name; otherwise it falls
 * back to the base GetNames.
 */
using System;
using Makinom.Formulas;
using UnityEngine;

namespace Makinom
{
    public class FormulasSettings : BaseListSettings<Formula>
    {
        public FormulasSettings( ProjectAsset project )
        {
            base.LoadProject( project );
            if( data.Length == 0 ) {
                data = new Formula[1]{ new Formula( "Default Formula" ) };
            }
            SetRealIDs( data );
        }
        
        public override Formula CreateNew( string name )
        {
            return new Formula( name );
        }
        
        override public string Filename
        {
            get {
                return "formulas";
            }
        }
        
        override public object Type
        {
            get {
                return DataType.Formulas;
            }
        }
        
        public override string[] GetTypedNames( bool addIndex )
        {
            if( Maki.EditorSettings.popupTypedFormula ) {
                string[] names = new string[data.Length];
                for( int i=0; i<names.Length; i++ ) {
                    if( addIndex ) {
                        // For formula 0 named "Damage", whose type is "Default Type", this builds
                        // "Default Type/0: Damage"; without addIndex the type prefix is dropped as
                        // well, leaving only the bare name.
                        names[i] = Maki.FormulaTypes.GetName( data[i].typeID )+"/"+i+": "+data[i].Name;
                    }
                    else {
                        names[i] = data[i].Name;
                    }
                }
                return names;
            }
            return GetNames( addIndex );
        }
    }
}
