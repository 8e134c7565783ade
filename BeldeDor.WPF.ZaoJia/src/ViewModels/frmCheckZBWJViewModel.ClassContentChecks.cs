/*
 * Checks the ClassContent children of a section XML node against fixed rules on their "type",
 * "name", "value" and "SJF_ID" attributes. Every broken rule is passed to AddErrorRow with a
 * shared category text, and the check reports false. Checking does not stop at the first problem,
 * so one call can report many rows. ValidateClassDataType checks the type of one class node alone,
 * while CheckSectionClassContent checks a whole section and also counts types, looks for repeated
 * titles and checks values.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZBWJViewModel : ModelBase
    {
        /// <summary>
        /// Returns true only when the node's "type" attribute is one of the listed string codes. It
        /// compares the text exactly, so " 1" or "01" fall to the default branch. The node is
        /// passed by ref but never reassigned here.
        /// </summary>
        private bool ValidateClassDataType(ref XmlNode ClassDataNode)
        {
            bool bRet = false;

            // If the node has no "type" attribute, GetNamedItem returns null and reading .Value
            // throws before any case is tested.
            switch (ClassDataNode.Attributes.GetNamedItem("type").Value)
            {
                // The stacked case labels share one body, so their order has no effect. This set
                // also allows "6", "102", "100000" and "100001", which CheckSectionClassContent's
                // own switch does not accept.
                case "0":
                case "1":
                case "2":
                case "100":
                case "102":
                case "3":
                case "4":
                case "5":
                case "6":
                case "100000":
                case "100001":
                    {
                        bRet = true;
                    }
                    break;
                // Unlike CheckSectionClassContent, the error row here takes "sectionId" and "id"
                // from the class node itself. The fifth argument carries the rejected type text,
                // so those attributes must exist on the class node.
                default:
                    {
                        AddErrorRow(
                            ClassDataNode.Attributes.GetNamedItem("sectionId").Value,
                            ClassDataNode.Attributes.GetNamedItem("id").Value,
                            "定额节点编辑正确性",
                            "规则",
                            ClassDataNode.Attributes.GetNamedItem("type").Value,
                            "");
                    }
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// Returns false if any rule below fails. Every child of ClassContent is read through
        /// Attributes, so each one must be an element node. A comment or text child has null
        /// Attributes and would throw.
        /// </summary>
        private bool CheckSectionClassContent(ref XmlNode sectionDataNode)
        {
            bool bRet = true;
            XmlNode ClassNodeContent = null;
            XmlNode ClassDataNode = null;
            // SelectSingleNode with a bare name only looks at direct children named
            // "ClassContent"; if there are several, only the first is checked.
            ClassNodeContent = sectionDataNode.SelectSingleNode("ClassContent");
            if (ClassNodeContent == null)
            {
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "无ClassContent节点",
                    "",
                    "");
                // This is the only early exit. Without a ClassContent node none of the later
                // checks run, and the section gets exactly one error row.
                return false;
            }

            // Each of types 0 to 5 has its own counter, because after the loop each type must
            // appear exactly once. Example: children with types 0,1,2,3,4,5,2 leave count2 at 2,
            // which reports the "more than one" message for type 2.
            int count0     = 0;//0类型
            int count1     = 0;
            int count2     = 0;//人工类型
            int count3     = 0;//材料类型
            int count4     = 0;//其他类型
            int count5     = 0;//机械类型
           
            // This holds only the names of type "100" children, and they are checked for repeats
            // after the counting loop.
            ArrayList idList  = new ArrayList(); //用于检查是否重复的名称数组 
            for (int i = 0; i < ClassNodeContent.ChildNodes.Count; i++)
            {
                ClassDataNode = ClassNodeContent.ChildNodes[i];
                // Each child is sorted by its exact type text. Types 1, 2 and 3 also need a fixed
                // substring in their name, and any type not listed, including "6" and "102", is
                // reported as not existing.
                switch (ClassDataNode.Attributes.GetNamedItem("type").Value)
                {
                    case "0":
                        {
                            count0++;
                        }
                        break;
                    case "1":
                        {
                            count1++;
                            // IndexOf with ordinal comparison finds the substring anywhere in the
                            // name and matches it character for character. A name without it still
                            // counts toward count1, so it can also meet the exactly-once rule.
                            if (ClassDataNode.Attributes.GetNamedItem("name").Value.IndexOf("取费", StringComparison.Ordinal) < 0)
                            {
                                bRet = false;
                                AddErrorRow(
                                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                                    "定额节点编辑正确性",
                                    "类型为1（工程类别取费项）的名称必须带取费",
                                    ClassDataNode.Attributes.GetNamedItem("name").Value,
                                    "");
                            }
                        }
                        break;
                    case "2":
                        {
                            count2++;
                            if (ClassDataNode.Attributes.GetNamedItem("name").Value.IndexOf("人工费", StringComparison.Ordinal) < 0)
                            {
                                bRet = false;
                                AddErrorRow(
                                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                                    "定额节点编辑正确性",
                                    "类型为2（人工费）的名称应该带“人工费”三个字",
                                    ClassDataNode.Attributes.GetNamedItem("name").Value,
                                    "");
                            }
                        }
                        break;
                    case "3":
                        {
                            count3++;
                            if (ClassDataNode.Attributes.GetNamedItem("name").Value.IndexOf("材料费", StringComparison.Ordinal) < 0)
                            {
                                bRet = false;
                                AddErrorRow(
                                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                                    "定额节点编辑正确性",
                                    "类型为3（材料费）的名称应该带“材料费”三个字",
                                    ClassDataNode.Attributes.GetNamedItem("name").Value,
                                    "");
                            }
                        }
                        break; 
                    case "4":
                        {
                            count4++;
                        }
                        break;
                    case "5":
                        {
                            count5++;
                        }
                        break;
                    // Only titles are collected. Their own name is not checked, but the empty-name
                    // and SJF_ID checks in the later loop still apply to them.
                    case "100": //标题
                        {
                            idList.Add(ClassDataNode.Attributes.GetNamedItem("name").Value);                            
                        }
                        break;
                    // An unknown type is not counted in any counter, so it does not hide a missing
                    // type. A section with only unknown types reports this row for each child plus
                    // six "missing" rows.
                    default:
                        {
                            bRet = false;
                            AddErrorRow(
                                sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                                sectionDataNode.Attributes.GetNamedItem("id").Value,
                                "定额节点编辑正确性",
                                "不存在的类型:" + ClassDataNode.Attributes.GetNamedItem("type").Value,
                                "",
                                "");
                        }
                        break;
                }
            }
            // The empty branch means exactly one is the accepted case. Zero and two or more give
            // different messages, so the two kinds of problem can be told apart.
            if (count0 == 1)
            {

            }
            else if (count0 == 0)
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "缺少消耗量定额类型: 0(消耗量定额)",
                    "",
                    "");
            }
            else
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "多于一个消耗量定额类型: 0(消耗量定额)",
                    "",
                    "");
            }
            // The same exactly-once rule is repeated for types 1 to 5, each with its own message
            // text. A problem with one type does not stop the checks for the others.
            if (count1 == 1)
            {

            }
            else if (count1 == 0)
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "缺少工程类别取费项类型: 1(工程类别取费项)",
                    "",
                    "");
            }
            else
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "多于一个工程类别取费项类型: 1(工程类别取费项)",
                    "",
                    "");
            }
            if (count2 == 1)
            {

            }
            else if (count2 == 0)
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "缺少人工费类型: 2(人工费)",
                    "",
                    "");
            }
            else
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "多于一个人工费类型: 2(人工费)类型",
                    "",
                    "");
            }
            if (count3 == 1)
            {

            }
            else if (count3 == 0)
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "缺少材料费类型: 3(材料费)",
                    "",
                    "");
            }
            else
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "多于一个材料费类型: 3(材料费)类型",
                    "",
                    "");
            }
            if (count4 == 1)
            {

            }
            else if (count4 == 0)
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "缺少其他费用类型: 4(其他费用)",
                    "",
                    "");
            }
            else
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "多于一个其他费用类型: 4(其他费用)类型",
                    "",
                    "");
            }
            if (count5 == 1)
            {

            }
            else if (count5 == 0)
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "缺少机械费类型: 5(机械费)",
                    "",
                    "");
            }
            else
            {
                bRet = false;
                AddErrorRow(
                    sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                    sectionDataNode.Attributes.GetNamedItem("id").Value,
                    "定额节点编辑正确性",
                    "多于一个机械费类型: 5(机械费)类型",
                    "",
                    "");
            }
           
          
            // Every pair of titles is compared, so one repeated name is reported once per pair.
            // Example: three titles all named the same give the pairs (0,1), (0,2) and (1,2),
            // which is three error rows.
            for (int j = 0; j < idList.Count; j++)
            {//用于比较表明标题[是否]重复
                for (int k = j + 1; k < idList.Count; k++)
                {
                    // The == operator on the strings is an ordinal, case-sensitive match, so names
                    // that differ only by case or by spaces are not counted as repeats.
                    if (idList[j].ToString() == idList[k].ToString())
                    {
                        bRet = false;
                        AddErrorRow(
                            sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                            sectionDataNode.Attributes.GetNamedItem("id").Value,
                            "定额节点编辑正确性",
                            "SJF_ID" + idList[j].ToString() + "重复",
                            "",
                            "");
                    }
                }
            }
            // This second pass looks at every child again, titles and unknown types included, so
            // one child can add rows here on top of those from the counting loop.
            for (int z = 0; z < ClassNodeContent.ChildNodes.Count; z++)
            {
                ClassDataNode = ClassNodeContent.ChildNodes[z];
                if (ClassDataNode.Attributes.GetNamedItem("type").Value == "0")
                {
                    // This is an exact floating-point comparison with 100.0. Any value that
                    // converts to exactly 100 passes, while one that converts to 99.99 is reported
                    // together with its raw text. The last argument is an extra hint text for the
                    // row.
                    if (HardwareInfo.StringToDouble(ClassDataNode.Attributes.GetNamedItem("value").Value) != 100.0)
                    {
                        bRet = false;
                        AddErrorRow(
                            sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                            sectionDataNode.Attributes.GetNamedItem("id").Value,
                            "定额节点编辑正确性",
                            "类型为0（消耗量定额取费）的请将数值设置为100%,实际为",
                            ClassDataNode.Attributes.GetNamedItem("value").Value,
                            "可在标题选项里拆分人材机费用");
                    }
                }


                // The value of a type "5" child must also convert to exactly 100.0; otherwise it
                // is reported with its raw text and the same hint.
                if (ClassDataNode.Attributes.GetNamedItem("type").Value == "5")
                {
                    if (HardwareInfo.StringToDouble(ClassDataNode.Attributes.GetNamedItem("value").Value) != 100.0)
                    {
                        bRet = false;
                        AddErrorRow(
                            sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                            sectionDataNode.Attributes.GetNamedItem("id").Value,
                            "定额节点编辑正确性",
                            "类型为5（人工费取费）的请将数值设置为100%,实际为",
                            ClassDataNode.Attributes.GetNamedItem("value").Value,
                            "可在标题选项里拆分人材机费用");
                    }
                }

                // An SJF_ID that is present but empty is reported, and the row text uses the
                // child's name. If the attribute is missing, .Value throws instead.
                if (ClassDataNode.Attributes.GetNamedItem("SJF_ID").Value == "")
                {
                    bRet = false;
                    AddErrorRow(
                        sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                        sectionDataNode.Attributes.GetNamedItem("id").Value,
                        "定额节点编辑正确性",
                        "SJF_ID" + ClassDataNode.Attributes.GetNamedItem("name").Value + "\"",
                        "",
                        "");
                }
                // An empty name is reported whatever the child's type, and the row text uses the
                // SJF_ID, so a child with both empty gives two rows.
                if (ClassDataNode.Attributes.GetNamedItem("name").Value == "")
                {
                    bRet = false;
                    AddErrorRow(
                        sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                        sectionDataNode.Attributes.GetNamedItem("id").Value,
                        "定额节点编辑正确性",
                        "未填写名称" + ClassDataNode.Attributes.GetNamedItem("SJF_ID").Value + "\"",
                        "",
                        "");
                }
                // This applies only to values that convert to exactly zero. A type "0" child with
                // value 0 has already been reported by the check for 100 above.
                if (HardwareInfo.StringToDouble(ClassDataNode.Attributes.GetNamedItem("value").Value) == 0)
                {
                    // Types 0, 4 and 5 are exempt from the zero check, and type 1 is let through
                    // by the empty branch below. So only types 2 and 3, titles and unknown types
                    // with value 0 reach the error.
                    if (ClassDataNode.Attributes.GetNamedItem("type").Value != "0"
                         && ClassDataNode.Attributes.GetNamedItem("type").Value != "4"
                         && ClassDataNode.Attributes.GetNamedItem("type").Value != "5"
                         )
                    {
                        // The empty branch means a type "1" child may have the value 0.
                        if (ClassDataNode.Attributes.GetNamedItem("type").Value == "1")
                        {

                        }
                        else
                        {
                            bRet = false;
                            AddErrorRow(
                                sectionDataNode.Attributes.GetNamedItem("sectionId").Value,
                                sectionDataNode.Attributes.GetNamedItem("id").Value,
                                "定额节点编辑正确性",
                                "SJF_ID" + ClassDataNode.Attributes.GetNamedItem("name").Value + "\"" + "的数值为0，请核对",
                                "",
                                "");
                        }
                    }
                }
            }
            // The result is the AND of every rule above. One failed check is enough to return
            // false, even though every other check still ran and reported its own rows.
            return bRet;
        }
    }
}
