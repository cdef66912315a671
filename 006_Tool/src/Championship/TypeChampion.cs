using System;

namespace Tool.Championship
{
    /// <summary>
    /// The titles of a season. A championship row's division number, 0 to 7, is the value of its
    /// division title: divisions 0 to 3 are the Association side, 4 to 7 the Union side.
    /// </summary>
    [Serializable]
    public enum TypeChampion
    {
        DivisionAssociationNord = 0,
        DivisionAssociationSud = 1,
        DivisionAssociationEst = 2,
        DivisionAssociationOuest = 3,
        DivisionUnionNord = 4,
        DivisionUnionSud = 5,
        DivisionUnionEst = 6,
        DivisionUnionOuest = 7,
        ConferenceAssociation = 8,
        ConferenceUnion = 9,
        Bowl = 10
    }
}
