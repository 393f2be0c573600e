/*
 * Converts terrain height and alpha maps to and from a save DataObject. SaveGame flattens each
 * non-null map into a float array and stores it with its dimensions under its own sub-object.
 * LoadGame rebuilds the arrays from those dimensions and values. Both sides walk the indices in
 * the same nested order, so each value is read back into the cell it came from.
 */
using System.Collections.Generic;

namespace Makinom {
    public class TerrainDataChanges : ISaveData {
        float[,] heightMap;
        float[,,] alphaMap;
        
        public TerrainDataChanges() {
        }
        
        public float[,] HeightMap {
            get {
                return heightMap;
            }
            set {
                heightMap = value;
            }
        }
        
        public float[,,] AlphaMap {
            get {
                return alphaMap;
            }
            set {
                alphaMap = value;
            }
        }
        
        /// <summary>
        /// Return the data, that is to be saved.
        /// </summary>
        /// <returns>The DataObject containing the save values.</returns>
        public DataObject SaveGame() {
            DataObject saveData = new DataObject();
            
            // A null map writes no sub-object at all, so a later LoadGame leaves that map as it
            // is.
            if (heightMap != null) {
                DataObject heightData = new DataObject();
                
                // Dimension 0 is stored as y and dimension 1 as x. The values are then added row
                // by row, so a 2 by 3 map yields six values, with cell [i, j] at position i * 3 +
                // j.
                heightData.Set("y", heightMap.GetLength(0));
                heightData.Set("x", heightMap.GetLength(1));
                
                List<float> values = new List<float>();
                
                for (int i = 0; i < heightMap.GetLength(0); i++) {
                    for (int j = 0; j < heightMap.GetLength(1); j++) {
                        values.Add(heightMap[i, j]);
                    }
                }
                
                heightData.Set("values", values.ToArray());
                
                saveData.Set("heightMap", heightData);
            }
            
            if (alphaMap != null) {
                DataObject alphaData = new DataObject();
                
                // Here dimension 0 is stored as x, dimension 1 as y and the last dimension as a.
                // The values run with the last index fastest, so cell [i, j, k] sits at position
                // (i * y + j) * a + k.
                alphaData.Set("x", alphaMap.GetLength(0));
                alphaData.Set("y", alphaMap.GetLength(1));
                alphaData.Set("a", alphaMap.GetLength(2));
                
                List<float> values = new List<float>();
                
                for (int i = 0; i < alphaMap.GetLength(0); i++) {
                    for (int j = 0; j < alphaMap.GetLength(1); j++) {
                        for (int k = 0; k < alphaMap.GetLength(2); k++) {
                            values.Add(alphaMap[i, j, k]);
                        }
                    }
                }
                
                alphaData.Set("values", values.ToArray());
                
                saveData.Set("alphaMap", alphaData);
                
            }
            
            return saveData;
        }
        
        /// <summary>
        /// Load the game with the specified save data.
        /// </summary>
        /// <param name="data">DataObject containing the loaded data.</param>
        public void LoadGame(DataObject data) {
            // A null data object loads nothing and keeps both current maps.
            if (data != null) {
                DataObject heightData = data.GetFile("heightMap");
                
                if (heightData != null) {
                    int y = 0;
                    heightData.Get("y", ref y);
                    
                    int x = 0;
                    heightData.Get("x", ref x);
                    
                    float[] values;
                    heightData.Get("values", out values);
                    
                    // A missing value array keeps the current height map. Otherwise the stored
                    // array must hold at least y * x entries, which are read back in the same
                    // row-by-row order used when saving.
                    if (values != null) {
                        int id = 0;
                        heightMap = new float[y, x];
                        
                        for (int i = 0; i < heightMap.GetLength(0); i++) {
                            for (int j = 0; j < heightMap.GetLength(1); j++) {
                                heightMap[i, j] = values[id++];
                            }
                        }
                    }
                }
                
                DataObject alphaData = data.GetFile("alphaMap");
                
                // The dimensions are read back with the same x, y and a naming used by SaveGame,
                // so the rebuilt array has the saved shape.
                if (alphaData != null) {
                    int x = 0;
                    alphaData.Get("x", ref x);
                    
                    int y = 0;
                    alphaData.Get("y", ref y);
                    
                    int a = 0;
                    alphaData.Get("a", ref a);
                    
                    float[] values;
                    alphaData.Get("values", out values);
                    
                    if (values != null) {
                        int id = 0;
                        // The stored array must hold at least x * y * a entries for this loop.
                        alphaMap = new float[x, y, a];
                        
                        for (int i = 0; i < alphaMap.GetLength(0); i++) {
                            for (int j = 0; j < alphaMap.GetLength(1); j++) {
                                for (int k = 0; k < alphaMap.GetLength(2); k++) {
                                    alphaMap[i, j, k] = values[id++];
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
