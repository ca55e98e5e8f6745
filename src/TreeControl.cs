/*
 * Turns a flat parent/child table into a tree-ordered table for drawing. dtTreeListProcess copies
 * the input, finds the top-level rows and passes each to dtGetTreeList. That method recursively
 * takes a row's children out of the working copy and appends rows to the result depth-first, each
 * parent before its children. Along the way every placed row gets a sequential ID, a NextNodeFlag
 * string of 0/1 digits that follows its ancestors' sibling positions, and an ImageType naming its
 * connector picture.
 */
using System;
using System.Data;
using WebCtrl.Resources;

namespace WebCtrl
{
	/// <summary>
	/// TreeControl 的摘要说明。
	/// </summary>
	public class TreeControl
	{
		/// <summary>
		/// Holds the next ID to hand out. Both methods share it, and only the constructor sets it
		/// to 0, so a second dtTreeListProcess on the same instance continues numbering where the
		/// first stopped.
		/// </summary>
		private int m_nID=0;
		private string m_sNodeName="";
		private string m_sParentNodeName="";

		public TreeControl()
		{
			m_nID=0;
			m_sNodeName="";
			m_sParentNodeName="";
		}

		/// <summary>
		/// 处理树形列表
		/// </summary>
		/// <param name="dtTreeSourceTemp">原始数据</param>
		/// <param name="sNodeName">节点名称</param>
		/// <param name="sParentNodeName">父节点名称</param>
		/// <param name="sTopParentValue">头节点的值</param>
		/// <returns>返回树形数列</returns>
		public DataTable dtTreeListProcess(DataTable dtTreeSourceTemp, string sNodeName, string sParentNodeName, string sTopParentValue)
		{
            // The caller's table is copied, so rows removed below leave the input untouched.
            // SortTree records each row's original position, which keeps siblings in input order.
            DataTable dtTreeSource = new DataTable();
            if (dtTreeSource != null)
            {
                dtTreeSource = dtTreeSourceTemp.Copy();
                dtTreeSource.Columns.Add("SortTree", typeof(int));

                // 记录原始位置，用于排序
                for (int i = 0; i < dtTreeSource.Rows.Count; i++)
                {
                    dtTreeSource.Rows[i]["SortTree"] = i;
                }
            }

			// 记录节点名称
			m_sParentNodeName = sParentNodeName;
			m_sNodeName = sNodeName;
			
			// 新增列头
			if(!dtTreeSource.Columns.Contains("ID"))
				dtTreeSource.Columns.Add("ID" , typeof(int));
			if(!dtTreeSource.Columns.Contains("NextNodeFlag"))
				dtTreeSource.Columns.Add("NextNodeFlag" , typeof(string));
			if(!dtTreeSource.Columns.Contains("ImageType"))
				dtTreeSource.Columns.Add("ImageType" , typeof(string));
			
			// 获取第一个顶层节点
			DataRow[] drNodes = null;
            // Top-level rows are those with a null parent, an empty node value, or a node value
            // equal to its parent. Only when none exist are rows whose parent equals
            // sTopParentValue also accepted, with single quotes doubled for the filter literal.
            // The second query sorts by SortTree, but the first does not.
            string sSql="[" + m_sParentNodeName + "] is null or Convert([" + m_sNodeName + "],'System.String')='' or Convert([" + m_sNodeName + "], 'System.String') = Convert([" + m_sParentNodeName + "], 'System.String')";
            drNodes = dtTreeSource.Select(sSql);
			if(drNodes == null || drNodes.Length == 0)
			{
                string sTopValue = sTopParentValue == null ? "" : sTopParentValue.Replace("'", "''");
                sSql="[" + m_sParentNodeName + "] is null or Convert([" + m_sNodeName + "],'System.String')='' or Convert([" + m_sNodeName + "], 'System.String') = Convert([" + m_sParentNodeName + "], 'System.String') or Convert([" + m_sParentNodeName + "], 'System.String') =  '" + sTopValue + "'";
			    drNodes = dtTreeSource.Select(sSql , "SortTree asc ");
			}

			// dtTree takes the schema of the working copy, including the added columns, but no
			// rows.
			DataTable dtTree = dtTreeSource.Clone();
			dtTree.Clear();
			DataRow[] newDrNodes = null;
            if(drNodes != null)
            {
                newDrNodes = new DataRow[drNodes.Length];
                for(int nCout = 0; nCout < drNodes.Length; nCout++)
                {
                    // Root rows are copied into detached rows and removed from the working copy,
                    // so a later child search cannot select them again.
                    newDrNodes[nCout] = dtTreeSource.NewRow();
                    newDrNodes[nCout].ItemArray = drNodes[nCout].ItemArray;
                    dtTreeSource.Rows.Remove(drNodes[nCout]);
                }
            }
			
			// 递归添加原数据
			DataColumn[] cols = new DataColumn[1];
			cols[0] = dtTree.Columns["ID"];
			// ID is the result's primary key, and the increasing counter gives each placed row a
			// distinct ID.
			dtTree.PrimaryKey = cols;
			if(newDrNodes != null && newDrNodes.Length > 0)
			{
				int nNodePosType = 1;
				string sImagesSerialFlag="";
				for(int nCout=0; nCout < newDrNodes.Length; nCout ++)
				{
					newDrNodes[nCout]["ID"] = m_nID;
					m_nID ++; 
					sImagesSerialFlag = "";
					// Root position codes are 3 for a single root, 4 for the last of several, 5
					// for the first of several and 6 for any other. A root's own NextNodeFlag is
					// empty, and the string passed to its children is "0" when it is the last root
					// and "1" otherwise.
					if(nCout == newDrNodes.Length - 1)
					{
						if(nCout == 0)
							nNodePosType = 3;
						else
							nNodePosType = 4;

						newDrNodes[nCout]["NextNodeFlag"] = sImagesSerialFlag;
						sImagesSerialFlag += "0";
					}
					else
					{
						if(nCout == 0)
							nNodePosType = 5;
						else
							nNodePosType = 6;

						newDrNodes[nCout]["NextNodeFlag"] = sImagesSerialFlag;
						sImagesSerialFlag += "1";
					}
					dtTree = dtGetTreeList(dtTreeSource , dtTree , newDrNodes[nCout][m_sNodeName].ToString() , newDrNodes[nCout] , nNodePosType , sImagesSerialFlag);
				}
			}		

			return dtTree;
		}
		
		/// <summary>
		/// 递归获取子节点
		/// </summary>
		/// <param name="dtTreeSource">原始表</param>
		/// <param name="dtTree">生成的树节点表</param>
		/// <param name="nNodeID">父节点的ID号</param>
		/// <param name="drNode">列名</param>
		/// <param name="nNodePosType">节点标志</param>
		/// <param name="sImagesSerialFlag">节点的标序号</param>
		/// <returns>返回树形节点表</returns>
		private DataTable dtGetTreeList(DataTable dtTreeSource, DataTable dtTree , string nNodeID , DataRow drNode , int nNodePosType , string sImagesSerialFlag)
		{
			DataTable dtTreeSourceTemp = dtTreeSource;
			string sNodeValue = nNodeID.ToString().Replace("'", "''");
			// Children are rows whose parent equals this node's value, compared as strings,
			// excluding a row that is its own parent, in SortTree order. Each child found is
			// removed from the working copy, so a row is placed at most once.
			DataRow[] drSons = dtTreeSourceTemp.Select("Convert([" + m_sParentNodeName + "], 'System.String')='" + sNodeValue  + "' and Convert([" + m_sNodeName + "],'System.String') <> '" + sNodeValue  + "'" , "SortTree asc ");
			int nSonNodePosType = 1;
			// 如果存在子节点
			DataRow[] newDrSons =null;

            if(drSons != null)
            {
                newDrSons = new DataRow[drSons.Length];
                for(int nCout = 0; nCout < drSons.Length; nCout++)
                {
                    newDrSons[nCout] = dtTreeSource.NewRow();
                    newDrSons[nCout].ItemArray = drSons[nCout].ItemArray;
                    dtTreeSource.Rows.Remove(drSons[nCout]);
                }
            }
			
			if(newDrSons != null && newDrSons.Length > 0)
			{
				// For a node with children, the connector follows the position code: 1 or 6 give
				// TPlus, 2 or 4 give LPlus, 3 gives Plus, and 5 gives FPlus.
				switch(nNodePosType)
				{
					case 1:
					case 6:
						drNode["ImageType"] = "TPlus";
						break;
					case 2:
					case 4:
						drNode["ImageType"] = "LPlus";
						break;
					case 3:
					        drNode["ImageType"] = "Plus";
						break;
					case 5:
						drNode["ImageType"] = "FPlus";
						break;	
				}

				// This repeats the switch above for the child positions 1 and 2.
				if(nNodePosType == 1)
					drNode["ImageType"] = "TPlus";
				else if(nNodePosType == 2)
					drNode["ImageType"] = "LPlus";
				
				// 节点添加到树型节点表中				
				dtTree.Rows.Add(drNode.ItemArray);
				string sImageSerialFlag = sImagesSerialFlag;

				for(int nCout=0; nCout < newDrSons.Length; nCout ++)
				{
					newDrSons[nCout]["ID"] = m_nID;
					m_nID ++; 
					// 重置标志
					sImagesSerialFlag = sImageSerialFlag;
					// A child's position code is 2 when it is the last child and 1 otherwise. Its
					// NextNodeFlag is the string inherited from the parent, and its own children
					// receive that string plus "0" if it is last or "1" if not. Example: a single
					// root A with children B and C, and D under C, gives IDs A0 B1 C2 D3 in that
					// row order, flags "", "0", "0", "00", and ImageType Plus, T, LPlus, L.
					if(nCout == newDrSons.Length - 1)
					{
						newDrSons[nCout]["NextNodeFlag"] = sImagesSerialFlag;
						sImagesSerialFlag +="0";
						nSonNodePosType = 2;
					}
					else
					{
						newDrSons[nCout]["NextNodeFlag"] = sImagesSerialFlag;
						sImagesSerialFlag +="1";
						nSonNodePosType = 1;
					}
					dtTree = dtGetTreeList(dtTreeSource , dtTree , newDrSons[nCout][m_sNodeName].ToString() , newDrSons[nCout] , nSonNodePosType , sImagesSerialFlag);
				}
			}
			else 
			{
                // A leaf uses the same position codes with T, L, R or F. Rows never reached from a
                // top-level row stay in the working copy and never appear in the result.
                switch(nNodePosType)
                {
                    case 1:
                    case 6:
                        drNode["ImageType"] = "T";
                        break;
                    case 2:
                    case 4:
                        drNode["ImageType"] = "L";
                        break;
                    case 3:
                        drNode["ImageType"] = "R";
                        break;
                    case 5:
                        drNode["ImageType"] = "F";
                        break;	
                }
				dtTree.Rows.Add(drNode.ItemArray);
			}
			
			return dtTree;
		}


	}
}
