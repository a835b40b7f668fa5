// One short example: adds two companies through CompanyProxy, lists them, updates one, deletes one.
using System;
using System.Linq;
using Galsavel.Milefen.Core.Audit;
using Galsavel.Milefen.Core.Domain.Company;
using Galsavel.Milefen.Core.Infrastructure;
using Galsavel.Milefen.Services.Proxies;

var proxy = new CompanyProxy();
var auditLog = new AuditLog { UserName = "example" };
// A null company prints "none", so a Get that finds nothing does not throw here.
string Show(Company<Guid> company) => company == null ? "none" : $"{company.Id} {company.Name}";

try
{
    var first = await proxy.Add(auditLog, new Company<Guid> { Name = "Galsavel Andina" });
    Console.WriteLine($"Added:   {Show(first)}");
    var second = await proxy.Add(auditLog, new Company<Guid> { Name = "Galsavel Caribe" });
    Console.WriteLine($"Added:   {Show(second)}");

    // Page 1 with PageSize 10 asks for the first ten rows; Total counts rows before paging, so it
    // can exceed Data's count.
    var list = await proxy.GetList(auditLog, new GridOptions { Page = 1, PageSize = 10 });
    Console.WriteLine($"Listed:  {list.Total} companies: {string.Join("; ", list.Data.Select(Show))}");

    // The name changes only on the local object until Update sends it, and the Get that follows
    // reads it back.
    second.Name = "Galsavel Caribe S.A.";
    await proxy.Update(auditLog, second);
    Console.WriteLine($"Updated: {Show(await proxy.Get(auditLog, second.Id))}");

    await proxy.Delete(auditLog, first);
    Console.WriteLine($"Deleted: {first.Id}, now found: {Show(await proxy.Get(auditLog, first.Id))}");
}
catch (Exception ex)
{
    // Walks the InnerException chain so that every wrapped message prints, outermost first.
    for (Exception e = ex; e != null; e = e.InnerException)
    {
        Console.WriteLine(e.Message);
    }

    // The process exits with 1 on any failure and with 0 when every step succeeds.
    return 1;
}

return 0;
