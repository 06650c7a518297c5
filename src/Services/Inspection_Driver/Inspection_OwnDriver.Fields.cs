/*
 * Wires up the driver inspection service. The constructor creates one child database context and
 * passes it to both inspection repositories and all three Inspection_Notifier instances, then
 * keeps the injected e-mail service.
 */
using BusinessRepository.IServices.IEmailNotification;
using DataLayer.Data;
using DataLayer.IRepository;
using DataLayer.Repository;
using DataLayer.RepositoryFlow;

namespace BusinessRepository.Services.Inspection_Driver
{
    public partial class Inspection_OwnDriver
    {
        private readonly IInspection_Repository inspectionRepositories;
        private readonly IInspection_OwnRepository Inspection_OwnRepositories;
        private readonly Inspection_Notifier equipmentNotifier;
        private readonly Inspection_Notifier primarySupervisorNotifier;
        private readonly Inspection_Notifier secondarySupervisorNotifier;
        private readonly IEmail_Notification emailService;

        public Inspection_OwnDriver(IEmail_Notification emailService)
        {
            // All five objects share this one context, so tracked changes made through any of them
            // are saved by a save through any other.
            var context = Child_dbcontext.Create();
            inspectionRepositories = new Inspection_Repository(context);
            Inspection_OwnRepositories = new Inspection_OwnRepository(context);
            equipmentNotifier = new Inspection_Notifier(context);
            primarySupervisorNotifier = new Inspection_Notifier(context);
            secondarySupervisorNotifier = new Inspection_Notifier(context);
            this.emailService = emailService;
        }
    }
}
