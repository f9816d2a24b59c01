/*
 * Attaches a company resource category model to a GameObject so it can be read back later.
 */
using com.sytelor;
using UnityEngine;

public class RecoderComponyResourcesSeries : MonoBehaviour
{
    private CompanyResourceCategoryItemModel _companyResourceSeries;

    public CompanyResourceCategoryItemModel CompanyResourceSeries {
        set { _companyResourceSeries = value; }
        get { return _companyResourceSeries; }
    }
}
