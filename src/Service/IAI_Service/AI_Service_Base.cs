/*
 * Empty implementation of IAIService; it declares no members of its own.
 */
using GarsaVan.Alririo_Class;

namespace GarsaVan.Service.IAI_Service
{
    public class AI_Service_Base : IAIService
    {
    }
}
