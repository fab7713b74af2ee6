/*
 * Builds random chains of distinct mission points by walking a grid of cells, where each cell
 * holds its own point (self) and the points it may step to (elem). Lookups scan every cell for a
 * matching missionId. GetElementById also records the found cell's row and column in prevI and
 * prevJ, and GetListPointsByLength reads them to pick its next step. GetPointsByLength keeps
 * copies of the accepted cells instead and always steps from the last one. Both start from a
 * random id below 16 and add _length further distinct points.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TileData : MonoBehaviour {
    private Vector2 prevElementXY;
    /// <summary>
    /// Row and column of the cell last found by GetElementById.
    /// </summary>
    private int prevI;
    private int prevJ;

    [System.Serializable]
    public struct columnData
    {
        [SerializeField]
        public MissionPoint self;
        /// <summary>
        /// Candidate next points for a walk from self, picked by a random index below Length.
        /// </summary>
        [SerializeField]
        public MissionPoint[] elem;
        [SerializeField]
        public int length;
    }

    [System.Serializable]
    public struct rowData
    {
        public columnData[] column;
    }

    public rowData[] rows = new rowData[4];

    /// <summary>
    /// Unlike GetElementById, this leaves prevI and prevJ unchanged. It logs an error and returns
    /// null when no cell matches.
    /// </summary>
    public MissionPoint GetStartElementById(int _id) {
        for (int i = 0; i < rows.Length; i++)
        {
            for (int j = 0; j < rows[i].column.Length; j++)
            {
                if (rows[i].column[j].self.missionId == _id)
                {
                    return rows[i].column[j].self;
                }
            }
        }

        Debug.LogError("Не найден элемент..");
        return null;
    }

    MissionPoint GetElementById(int _id) {
        for (int i = 0; i < rows.Length; i++){
            for (int j = 0; j < rows[i].column.Length; j++){
                if(rows[i].column[j].self.missionId == _id){
                    prevI = i;
                    prevJ = j;
                    return rows[i].column[j].self;
                }
            }
        }

        Debug.LogError("Не найден элемент..");
        return null;
    }

    public List<MissionPoint> GetListPointsByLength(int _length) {
        List<MissionPoint> _list = new List<MissionPoint>();

        //Начальный элемент
        MissionPoint _missionPoint = GetElementById(ReturnRandom(16));
        _list.Add(_missionPoint);

        bool isGood = true;

        int count = 0;
        while (count < _length)
        {

            // Steps from the cell recorded by the last lookup. The lookup below moves prevI and
            // prevJ before the duplicate check, so after a rejected pick the next step starts from
            // the rejected point.
            _missionPoint = rows[prevI].column[prevJ].elem[ReturnRandom(rows[prevI].column[prevJ].elem.Length)];
            _missionPoint = GetElementById(_missionPoint.missionId);

            // isGood ends false only if some point already in the list has the same id.
            foreach (MissionPoint _ele in _list)
            {
                if (_ele.missionId != _missionPoint.missionId) {
                    isGood = true;
                }
                else {
                    isGood = false;
                    break;
                }
            }

            if (!isGood)
                continue;
            
            // The returned list holds _length + 1 points, the start included.
            _list.Add(_missionPoint);
            count++;
        }

        return _list;
    }

    /// <summary>
    /// Random.Range excludes its int maximum, so the result runs from 0 to _length - 1. For
    /// example, with _length 4, a draw of 2567 becomes 2.567 and truncates to 2. _length 0 gives 0.
    /// </summary>
    int ReturnRandom(int _length){
        return (int)(Random.Range(0, _length * 1000) * .001f);
    }

    public List<MissionPoint> GetPointsByLength(int _length){
        List<MissionPoint> _list = new List<MissionPoint>();
        List<columnData> _cdList = new List<columnData>();

        columnData _missionData = GetColumnDataById(ReturnRandom(16));

        _cdList.Add(_missionData);

        bool isGood = true;

        int count = 0;
        while (count < _length)
        {
            // Always steps from the last accepted cell, so a rejected pick is retried from that
            // same cell.
            _missionData = GetColumnDataById(_cdList[_cdList.Count - 1].elem[ReturnRandom(_cdList[_cdList.Count - 1].elem.Length)].missionId);

            foreach (columnData _cD in _cdList)
            {
                if (_cD.self.missionId != _missionData.self.missionId){
                    isGood = true;
                }
                else{
                    isGood = false;
                    break;
                }
            }

            if (!isGood)
                continue;

            _cdList.Add(_missionData);
            count++;
        }

        for (int i = 0; i < _cdList.Count; i++)
        {
            _list.Add(_cdList[i].self);
        }

        return _list;
    }

    /// <summary>
    /// Returns a copy of the matching cell. When no cell matches, it returns a default struct whose
    /// self and elem are null.
    /// </summary>
    columnData GetColumnDataById(int _id)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            for (int j = 0; j < rows[i].column.Length; j++)
            {
                if (rows[i].column[j].self.missionId == _id)
                {
                    return rows[i].column[j];
                }
            }
        }

        Debug.LogError("элемент не найден ..");
        return new columnData();
    }
}
